/*
 * Checks the console's module pages against the running services. Execute calls the web
 * configuration service asynchronously and blocks on a TaskCompletionSource until its completion
 * event fires. MappedProperties gathers the ServerModulePropertyMap attributes on page view models
 * by reflection, tolerating types that fail to load, and the first test resolves each mapping on a
 * ModuleManager. The feed tests build, save, reread and delete a feed configuration through the
 * FeedConfig module, and check the name validator the page uses.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Interop;
using CALLABEX.IS.Janus.ConfigModuleManager;
using CALLABEX.IS.Janus.WebConfigServiceConsumer;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.ViewModels;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.wsWebConfigService;
using WebModuleFeedConfig.App_Code;
using WebModuleFeedConfig.Models;
using Xunit;

namespace Janus.Tests
{
    /// <summary>
    /// The console's module pages: what their view models map to server modules, and the data-feeds page's
    /// configurations, forms and names against the running services.
    /// </summary>
    [Collection("player")]
    public class ModulePagesTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so both settings are applied before every
        /// test; with no synchronization context, completion events are not posted back to a
        /// captured context, so Execute can block while it waits for them.
        /// </summary>
        public ModulePagesTests()
        {
            SilverlightHost.Current.Source = new Uri("http://127.0.0.1:8080/WebConsole.xap");
            SynchronizationContext.SetSynchronizationContext(null);
        }

        static string Execute(string module, string method, string param)
        {
            var reply = new TaskCompletionSource<ExecuteCompletedEventArgs>();
            var consumer = new WebConfigServiceConsumer();
            // TrySetResult tolerates a second completion event instead of throwing.
            consumer.ExecuteCompleted += (sender, e) => reply.TrySetResult(e);
            consumer.ExecuteAsync("administrator", module, method, param, "t");
            // Fails the test after 60 seconds rather than waiting forever.
            Assert.True(reply.Task.Wait(60000));
            // The task's value is the event arguments; their Result is the service reply, whose
            // own Result is the returned text.
            return reply.Task.Result.Result.Result;
        }

        /// <summary>
        /// The mapped properties of the page view models Mono can load: not those with fields of WPF types
        /// (Rs232Control, SerialControl, LiveView and FeedConfigMain), whose mappings are followed in the code.
        /// </summary>
        static string[] MappedProperties(Assembly assembly)
        {
            Type[] types;
            try
            {
                // GetTypes throws when any type cannot load; the exception's Types array still
                // holds the loadable types, with null in place of the rest.
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types.Where(type => type != null).ToArray();
            }
            // Listing a type's properties can itself fail when its members refer to unloadable
            // types, so such types add nothing; each mapping becomes Module.Value, and Distinct
            // counts a value mapped by several pages once.
            return types.SelectMany(type =>
            {
                try
                {
                    return type.IsSubclassOf(typeof(BasePageViewModel)) ? type.GetProperties() : new PropertyInfo[0];
                }
                catch (TypeLoadException)
                {
                    return new PropertyInfo[0];
                }
            }).Select(property => (ServerModulePropertyMapAttribute)Attribute.GetCustomAttribute(property, typeof(ServerModulePropertyMapAttribute)))
                .Where(map => map != null).Select(map => map.ModuleName + "." + map.ValueName).Distinct().ToArray();
        }

        [Fact]
        public void EveryMappedPagePropertyIsAPropertyOfItsServerModule()
        {
            var manager = new ModuleManager();
            var mapped = MappedProperties(typeof(JanusViewModels.NetworkConfigViewModel).Assembly);
            // 47 is the number of distinct mappings on the loadable pages, so adding or removing a
            // mapping changes it.
            Assert.Equal(47, mapped.Length);
            Assert.Contains("BabelConfig.AuthorizationType", mapped);
            Assert.Contains("RmsConfigView.TimeSync", mapped);
            var missing = mapped.Where(name =>
            {
                string[] parts = name.Split('.');
                // Loads the module named before the dot and looks for a public property named
                // after it.
                return manager.GetModuleByNameLoadIfRequired(parts[0]).GetType().GetProperty(parts[1]) == null;
            });
            Assert.Empty(missing);
        }

        [Fact]
        public void NewFeedIsMadeFromItsDefinitionSavedAndShownInItsForm()
        {
            // The folder of the feed configurations, as an installed player has it.
            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(ServicesFixture.ServiceFolder, "FeedConfigs"));
            string definition = Execute("FeedConfig", "GetFeedDefinition", "rss");
            // Starts from the definition's defaults under the feed name "Lobby news", then sets
            // only the url.
            var configuration = FeedConfiguration.DefaultConfigFromFeedDef(definition, "Lobby news");
            configuration.Parameters["url"].Value = "http://127.0.0.1/lobby.rss";
            Assert.Equal("True", Execute("FeedConfig", "SaveConfigSettings", configuration.ToXmlDocument().ToString()));

            var saved = new FeedConfiguration(Execute("FeedConfig", "GetConfigSettings", "Lobby news"));
            Assert.Equal("rss", saved.FeedForm);
            // Before the definition is read, the reread url parameter counts as advanced; reading
            // the rss definition clears that.
            Assert.True(saved.Parameters["url"].IsAdvanced);
            saved.readFeedDefinition(Execute("FeedConfig", "GetFeedDefinition", saved.FeedForm));
            Assert.False(saved.Parameters["url"].IsAdvanced);
            Assert.Equal("http://127.0.0.1/lobby.rss", saved.Parameters["url"].Value);

            // The page asks FeedConfig for the form, with the form and the feed on two lines.
            string form = Execute("FeedConfig", "GetFeedFormAuthenticated", saved.FeedForm + Environment.NewLine + "Lobby news");
            Assert.Contains("lobby.rss", form);
            Assert.Contains("x:Name=\"url\"", form);
            // Removes the saved feed, so a later run can create the same name again.
            Execute("FeedConfig", "DeleteConfigSettings", "Lobby news");
        }

        [Fact]
        public void FeedNamesMustBeGivenFitAFileAndBeNew()
        {
            var validator = new FeedNameValidator(new[] { new SelectableFeed { FeedName = "News" } });
            // A blank name, a name with a path separator and a name equal to "News" apart from
            // case each fail with a message.
            foreach (string name in new[] { " ", "a/b", "NEWS" })
            {
                validator.Validate(name, true);
                Assert.False(validator.IsValid, name);
                Assert.NotEmpty(validator.ErrorMessage);
            }
            validator.Validate("Weather", true);
            Assert.True(validator.IsValid);
            // With no feeds yet every fitting name is new.
            var first = new FeedNameValidator(null);
            first.Validate("News", true);
            Assert.True(first.IsValid);
        }
    }
}
