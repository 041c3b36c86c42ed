using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using CALLABEX.IS.Janus.WinConfigService;
using Microsoft.Win32;
using Xunit;

namespace Janus.Tests
{
    /// <summary>
    /// FeedConfig in the running WinConfig service, with the settings, forms and stylesheets it ships.
    /// </summary>
    [Collection("player")]
    public class FeedConfigTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own client.
        /// </summary>
        readonly IWinConfig client = WinConfigServiceTests.Client();

        /// <summary>
        /// The only braces in the text are the {0} placeholder for the feed name; string.Format
        /// would reject any other unescaped brace.
        /// </summary>
        const string News = "<feed-config xmlns=\"http://schemas.nordavo.com/feedconfig\"><feed name=\"{0}\">"
            + "<processing-instructions><view feedform=\"rss\" /></processing-instructions>"
            + "<parameter name=\"url\">http://127.0.0.1/news.rss</parameter><parameter name=\"items\">5</parameter></feed></feed-config>";

        string Execute(string function, string argument)
        {
            return client.Execute("FeedConfig", function, argument, "t").Result;
        }

        string Get(string property)
        {
            // Requests one property and indexes the reply, so a reply lacking the module entry or
            // the property throws.
            return client.GetConfig(new List<ConfigModuleRequestParameters> { new ConfigModuleRequestParameters {
                ModuleName = "FeedConfig", Params = new List<string> { property } } })[0].ParamValues[property];
        }

        [Fact]
        public void FeedsAreSavedListedRenamedAndDeleted()
        {
            Assert.Equal("True", Execute("SaveConfigSettings", string.Format(News, "News")));
            // The form type is listed under its display text; the saved feed is listed with the
            // same id under its own name.
            Assert.Contains("<Feed id=\"rss\" type=\"RSS feed\">RSS feed</Feed>", Get("AvailableFeeds"));
            Assert.Contains("<Feed id=\"rss\" type=\"RSS feed\">News</Feed>", Get("ConfiguredFeeds"));
            Assert.Contains("news.rss", Execute("GetConfigSettings", "News"));

            Assert.Equal("True", Execute("RenameFeedConfig", "<rename><old>News</old><new>World</new></rename>"));
            Assert.Contains("name=\"World\"", Execute("GetConfigSettings", "World"));
            Assert.Equal("True", Execute("SaveConfigSettings", string.Format(News, "Sport")));
            // Renaming onto a name already saved is expected to fail with a FaultException, the
            // WCF error a service-side fault arrives as.
            Assert.Throws<FaultException>(() => Execute("RenameFeedConfig", "<rename><old>World</old><new>Sport</new></rename>"));

            // Deleting both leaves no feed of this test configured.
            Assert.Equal("True", Execute("DeleteConfigSettings", "World"));
            Assert.Equal("True", Execute("DeleteConfigSettings", "Sport"));
            Assert.DoesNotContain("Sport", Get("ConfiguredFeeds"));
        }

        [Fact]
        public void FormAndPreviewComeFromTheShippedStylesheets()
        {
            Execute("SaveConfigSettings", string.Format(News, "Lobby"));
            // The argument holds the form id and the feed name on two lines; the signed-in form is
            // expected to carry the saved url in an enabled field.
            string form = Execute("GetFeedFormAuthenticated", "rss\r\nLobby");
            Assert.Contains("x:Name=\"url\" Text=\"http://127.0.0.1/news.rss\" IsEnabled=\"true\"", form);
            Assert.Contains("IsEnabled=\"false\"", Execute("GetFeedFormUnAuthenticated", "rss\r\nLobby"));

            // The preview page is expected to hold each parameter's name and value as table cells.
            Assert.Equal("True", Execute("PreviewFeed", string.Format(News, "Lobby")));
            string page = File.ReadAllText(ServicesFixture.Part("WebConfigConsole.Web", "preview", "feedpreview.html"));
            Assert.Contains("<td>items</td>", page);
            Assert.Contains("<td>5</td>", page);
        }

        [Fact]
        public void XportCatalogueAndFeedsComeFromTheXportServer()
        {
            string folder = Programs.TempFolder();
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Inspiration Matters\NordaVo\Babel\Default\Paths"))
            {
                // SaveXportCatalogConfig writes its xportconfig files into this folder, as the
                // read below expects.
                key.SetValue("DataSourceDir", folder);
                key.Flush();
            }
            client.SetConfig(new List<ConfigModuleParameters> { new ConfigModuleParameters {
                ModuleName = "FeedConfig", ParamValues = new Dictionary<string, string> { { "XportServerAddress", "http://127.0.0.1:25080" } } } });

            Assert.Contains("<Name>weather</Name>", Execute("XportCatalog", ""));
            // Entries are name=boolean pairs ended by ';'; only those set True are expected back,
            // so "missing" is dropped.
            Execute("SaveXportCatalogConfig", "weather=True;missing=False;");
            Assert.Equal("weather;", Execute("XportCatalogConfig", ""));
            Assert.Contains("<identifier>weather</identifier>", File.ReadAllText(Path.Combine(folder, "xportconfig-weather.xml")));

            Assert.Equal("True", Execute("PreviewXport", "http://127.0.0.1:25080/api/feeds/getfeeds/weather.xml"));
            Assert.Contains("Sunny, 21 degrees", File.ReadAllText(ServicesFixture.Part("WebConfigConsole.Web", "preview", "feedpreview.html")));
            // none.xml is not in the served folder, so the server answers 404 and the preview is
            // expected to report "False".
            Assert.Equal("False", Execute("PreviewXport", "http://127.0.0.1:25080/api/feeds/getfeeds/none.xml"));
        }
    }
}
