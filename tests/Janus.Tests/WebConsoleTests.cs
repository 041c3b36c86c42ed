using System.Linq;
using System.Net;
using System.Xml.Linq;
using CredentialManager;
using Xunit;

namespace Janus.Tests
{
    /// <summary>
    /// The web console's SOAP service and query gateway, called over HTTP with the WinConfig service behind them.
    /// </summary>
    [Collection("player")]
    public class WebConsoleTests
    {
        static readonly XNamespace Ns = "http://signage-config.example/signage/";
        static readonly string Admin = "administrator".SHA1Hash();

        /// <summary>
        /// Calls a web method and gives back the element of its result.
        /// </summary>
        static XElement Soap(string method, params object[] arguments)
        {
            var envelope = new XElement(XName.Get("Envelope", "http://schemas.xmlsoap.org/soap/envelope/"),
                new XElement(XName.Get("Body", "http://schemas.xmlsoap.org/soap/envelope/"), new XElement(Ns + method, arguments)));
            using (var client = new WebClient())
            {
                client.Headers["Content-Type"] = "text/xml; charset=utf-8";
                client.Headers["SOAPAction"] = "\"" + Ns + method + "\"";
                string reply = client.UploadString("http://127.0.0.1:8080/WebConfigService.asmx", envelope.ToString());
                return XElement.Parse(reply).Descendants(Ns + method + "Result").SingleOrDefault();
            }
        }

        static XElement Arg(string name, object value)
        {
            return new XElement(Ns + name, value);
        }

        /// <summary>
        /// The gateway takes its XML HTML-encoded, as request validation lets no markup through.
        /// </summary>
        static string Encoded(string xml)
        {
            return WebUtility.UrlEncode(WebUtility.HtmlEncode(xml));
        }

        static string Qsi(string query)
        {
            using (var client = new WebClient()) return client.DownloadString("http://127.0.0.1:8080/xml_qsi.aspx?" + query);
        }

        [Fact]
        public void LoginAcceptsTheShippedDefaultAndChangedDetailsOnly()
        {
            Assert.Equal("false", Soap("Login", Arg("user", "administrator"), Arg("userMd5", Admin), Arg("passwordMd5", "wrong".SHA1Hash())).Value);
            Assert.Equal("true", Soap("Login", Arg("user", "administrator"), Arg("userMd5", Admin), Arg("passwordMd5", Admin)).Value);
            Assert.Equal("true", Soap("Logout", Arg("user", "administrator"), Arg("userMd5", Admin)).Value);

            Assert.Equal("true", Soap("ChangeLoginDetails", Arg("user", "administrator"), Arg("userOldMd5", Admin), Arg("passwordOldMd5", Admin),
                Arg("userNewMd5", "operator".SHA1Hash()), Arg("passwordNewMd5", "s3cret".SHA1Hash())).Value);
            Assert.Equal("true", Soap("Login", Arg("user", "operator"), Arg("userMd5", "operator".SHA1Hash()), Arg("passwordMd5", "s3cret".SHA1Hash())).Value);
            Assert.Equal("false", Soap("Login", Arg("user", "administrator"), Arg("userMd5", Admin), Arg("passwordMd5", Admin)).Value);
            Assert.StartsWith("ERROR: Login failed", Qsi("user=administrator&pass=administrator&getinstalledmodules=x"));
            Assert.Contains("TimesyncConfig", Qsi("user=operator&pass=s3cret&getinstalledmodules=x"));

            Soap("ChangeLoginDetails", Arg("user", "operator"), Arg("userOldMd5", "operator".SHA1Hash()), Arg("passwordOldMd5", "s3cret".SHA1Hash()),
                Arg("userNewMd5", Admin), Arg("passwordNewMd5", Admin));
        }

        [Fact]
        public void MenuComesFromTheShippedFile()
        {
            var entries = Soap("GetMenu", Arg("user", "a")).Elements(Ns + "MenuEntry").ToList();
            Assert.Contains(entries, e => e.Element(Ns + "FriendlyUri").Value == "/Network" && e.Element(Ns + "TargetName").Value == "ContentFrame");
            var wizard = entries.Single(e => e.Element(Ns + "FriendlyUri").Value == "/WizardConfig");
            Assert.Equal("false", wizard.Element(Ns + "Visible").Value);
            Assert.Equal("/LanguageTime;/Network;/Rms", wizard.Element(Ns + "CustomData").Value);
        }

        [Fact]
        public void ConfigurationCallsReachTheModules()
        {
            Assert.Equal("true", Soap("TestWebConnection").Value);
            Assert.Equal("true", Soap("TestWinConnection").Value);

            var set = Soap("SetConfig", Arg("user", "a"), Arg("request", new XElement(Ns + "WebServiceConfigModuleParameters",
                Arg("ModuleName", "NetLinxConfig"), Arg("ParamValues", new XElement(Ns + "WebServiceConfigModuleParamValue", Arg("Name", "UserName"), Arg("Value", "hall-7"))))));
            Assert.Equal("True", set.Descendants(Ns + "Value").Single().Value);

            var get = Soap("GetConfig", Arg("user", "a"), Arg("request", new XElement(Ns + "ConfigModuleRequestParameters",
                Arg("ModuleName", "NetLinxConfig"), Arg("Params", Arg("string", "UserName")))));
            Assert.Equal("hall-7", get.Descendants(Ns + "Value").Single().Value);

            // The module may come in the method name, as "Module:Method".
            Assert.Contains("<timesyncstatus", Soap("Execute", Arg("user", "a"), Arg("moduleName", "TimesyncConfig:GetStatus"), Arg("methodName", "TimesyncConfig:GetStatus"),
                Arg("param", "x"), Arg("tag", "t")).Element(Ns + "Result").Value);
            Assert.Equal("", Soap("ExecuteUpload", Arg("user", "a"), Arg("moduleName", "LogRetriever"), Arg("methodName", "Upload"),
                new XElement(Ns + "param", new XAttribute(XName.Get("type", "http://www.w3.org/2001/XMLSchema-instance"), "xsd:base64Binary"),
                    new XAttribute(XNamespace.Xmlns + "xsd", "http://www.w3.org/2001/XMLSchema"), "AQI="),
                Arg("tag", "t")).Element(Ns + "Result").Value);
            Assert.Null(Soap("Execute", Arg("user", "a"), Arg("moduleName", "NoSuchModule"), Arg("methodName", "Run"), Arg("param", "x"), Arg("tag", "t")));
        }

        [Fact]
        public void QueryGatewayRefusesIncompleteRequestsAndRunsVerbs()
        {
            Assert.Equal("ERROR: Must specify user parameter", Qsi("pass=administrator&getconfig=x"));
            Assert.Equal("ERROR: Must specify verb parameter (getinstalledmodules, getconfig, setconfig, execute)", Qsi("user=administrator&pass=administrator"));
            Assert.Equal("ERROR: XML query can not be empty", Qsi("user=administrator&pass=administrator&getconfig="));

            Assert.Equal("True", Qsi("user=administrator&pass=administrator&setconfig=" + Encoded("<modules><module name=\"TimesyncConfig\"><param name=\"LocationFilter\">L*</param></module></modules>")));
            Assert.Contains("<param name=\"LocationFilter\">L*</param>",
                Qsi("user=administrator&pass=administrator&getconfig=" + Encoded("<modules><module name=\"TimesyncConfig\"><param name=\"LocationFilter\"></param></module></modules>")));
        }
    }
}
