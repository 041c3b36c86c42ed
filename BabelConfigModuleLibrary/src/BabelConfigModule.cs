/*
 * Stores the retriever service's proxy settings as values under one local-machine registry key and
 * forwards retriever commands to that service over short-lived WCF clients. Each proxy property
 * reads or writes one registry value through the injected RegistryParseDecorator; until the
 * container sets it, any of them throws a NullReferenceException. Save and PingGoogle take the
 * same proxyserver XML element: Save writes its attributes to the registry, while PingGoogle only
 * uses them for one test request. Every service call goes through Facade, which makes a client for
 * that one call, closes it on success and aborts it on failure.
 */
using System;
using System.Configuration;
using System.Net;
using System.Xml.Linq;
using BabelConfigModuleLibrary.RetrieverFacade;
using ConfigModuleUtilsLibrary.Registry;
using Microsoft.Win32;
using Unity;

namespace BabelConfigModuleLibrary
{
    /// <summary>
    /// The Babel feed retrieval service: its proxy server settings (registry), its retrievers (through the retriever
    /// service's facade) and a connectivity test through the proxy.
    /// </summary>
    public class BabelConfigModule
    {
        /// <summary>
        /// Each setting is a value named after its property and appended to this key path, for
        /// example Proxy + "Port".
        /// </summary>
        private const string Proxy = @"\SOFTWARE\Inspiration Matters\NordaVo\Babel\Default\Proxy\";
        private const RegistryHive Hive = RegistryHive.LocalMachine;

        [Dependency]
        public RegistryParseDecorator Registry { get; set; }

        public bool ProxyExists
        {
            // The third argument is the fallback handed to the decorator: false here, an empty
            // string for the texts, 8080 for Port and "Basic" for AuthorizationType.
            get { return Registry.ReadBooleanValue(Hive, Proxy + "UseProxy", false); }
            set { Registry.WriteBooleanValue(Hive, Proxy + "UseProxy", value); }
        }

        public string IP
        {
            get { return Registry.ReadStringValue(Hive, Proxy + "IP", string.Empty); }
            set { Registry.WriteStringValue(Hive, Proxy + "IP", value); }
        }

        public uint Port
        {
            get { return Registry.ReadIntegerValue(Hive, Proxy + "Port", 8080); }
            set { Registry.WriteIntegerValue(Hive, Proxy + "Port", value); }
        }

        public string UserName
        {
            get { return Registry.ReadStringValue(Hive, Proxy + "UserName", string.Empty); }
            set { Registry.WriteStringValue(Hive, Proxy + "UserName", value); }
        }

        public string Password
        {
            get { return Registry.ReadStringValue(Hive, Proxy + "Password", string.Empty); }
            set { Registry.WriteStringValue(Hive, Proxy + "Password", value); }
        }

        public string Domain
        {
            get { return Registry.ReadStringValue(Hive, Proxy + "Domain", string.Empty); }
            set { Registry.WriteStringValue(Hive, Proxy + "Domain", value); }
        }

        /// <summary>
        /// An AuthorizationType name.
        /// </summary>
        public string AuthorizationType
        {
            get { return Registry.ReadStringValue(Hive, Proxy + "AuthorizationType", "Basic"); }
            set { Registry.WriteStringValue(Hive, Proxy + "AuthorizationType", value); }
        }

        /// <summary>
        /// True while the retriever service answers.
        /// </summary>
        public bool BabelServiceIsRunning
        {
            get
            {
                try
                {
                    // The retriever list is discarded; any failure, such as a refused connection
                    // or a service fault, reports false.
                    Facade(facade => facade.GetRetrievers());
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        public string RetrieversXml
        {
            get { return Facade(facade => facade.GetRetrievers()); }
        }

        /// <summary>
        /// Keeps the proxy settings of a proxyserver element; an answer starting with "Error" says why it could not.
        /// </summary>
        public string Save(string proxyServerXml)
        {
            try
            {
                // The attributes are stored one after another, so a failure keeps the earlier
                // ones. With port="abc", UseProxy and IP are written, uint.Parse throws, and the
                // user name, password, domain and authorization type keep their old values. A
                // missing useproxy or port attribute casts to null, and the Parse call throws. An
                // empty string as the answer means success.
                XElement proxy = XElement.Parse(proxyServerXml);
                ProxyExists = bool.Parse((string)proxy.Attribute("useproxy"));
                IP = (string)proxy.Attribute("ipaddress");
                Port = uint.Parse((string)proxy.Attribute("port"));
                UserName = (string)proxy.Attribute("username");
                Password = (string)proxy.Attribute("password");
                Domain = (string)proxy.Attribute("domain");
                AuthorizationType = (string)proxy.Attribute("authorizationtype");
                return string.Empty;
            }
            catch (Exception ex)
            {
                return "Error: " + ex.Message;
            }
        }

        /// <summary>
        /// Fetches the host's appSetting ConnectivityTestUrl through the proxy of a proxyserver element: "Success", or
        /// "Error: " and why not.
        /// </summary>
        public string PingGoogle(string proxyServerXml)
        {
            try
            {
                XElement proxy = XElement.Parse(proxyServerXml);
                // Falls back to the fixed address when the appSetting is absent.
                var request = WebRequest.Create(ConfigurationManager.AppSettings["ConnectivityTestUrl"] ?? "http://www.google.com/");
                // The timeout is in milliseconds, so 10 seconds.
                request.Timeout = 10000;
                // A null proxy sends the request directly, without any default proxy, unless the
                // useproxy attribute sets one below.
                request.Proxy = null;
                if (bool.Parse((string)proxy.Attribute("useproxy")))
                {
                    request.Proxy = new WebProxy((string)proxy.Attribute("ipaddress"), int.Parse((string)proxy.Attribute("port")))
                    {
                        // The credentials come from the element's attributes, not the stored
                        // registry values, so settings can be tested before they are saved.
                        Credentials = new NetworkCredential((string)proxy.Attribute("username"), (string)proxy.Attribute("password"), (string)proxy.Attribute("domain"))
                    };
                }
                // Only a response that GetResponse returns counts as success, and it is disposed
                // at once; what GetResponse throws ends up in the Error text.
                using (request.GetResponse())
                {
                    return "Success";
                }
            }
            catch (Exception ex)
            {
                return "Error: " + ex.Message;
            }
        }

        public string StartRetriever(string name)
        {
            // Exceptions from the service reach the caller unchanged; an empty string means the
            // call went through.
            Facade(facade => facade.StartRetriever(name));
            return string.Empty;
        }

        public string StopRetriever(string name)
        {
            Facade(facade => facade.StopRetriever(name));
            return string.Empty;
        }

        public string EmptyRetriever(string name)
        {
            Facade(facade => facade.EmptyRetriever(name));
            return string.Empty;
        }

        public string TestRetriever(string name)
        {
            Facade(facade => facade.TestRetriever(name));
            return string.Empty;
        }

        /// <summary>
        /// "name" and the polling frequency in seconds, on two lines.
        /// </summary>
        public string UpdatePollingFrequency(string nameAndFrequency)
        {
            string[] lines = nameAndFrequency.Split('\n');
            // "Feeds\r\n30" splits into "Feeds\r" and "30"; TrimEnd gives "Feeds" and int.Parse
            // gives 30. A missing second line or a non-number throws inside the lambda, so Facade
            // aborts the client and rethrows.
            Facade(facade => facade.SetPollingFrequency(lines[0].TrimEnd('\r'), int.Parse(lines[1])));
            return string.Empty;
        }

        private static void Facade(Action<IRetrieverFacadeservice> call)
        {
            // Wraps the action for the generic overload with a dummy result of 0.
            Facade(facade => { call(facade); return 0; });
        }

        private static T Facade<T>(Func<IRetrieverFacadeservice, T> call)
        {
            // A new client for each call, addressed through the RetrieverFacadeUrl appSetting.
            var facade = new IRetrieverFacadeservice();
            try
            {
                T result = call(facade);
                // Close sits inside the try, so a close that fails also leads to Abort.
                facade.Close();
                return result;
            }
            catch (Exception)
            {
                // Abort tears the channel down without the graceful close that a failed channel
                // may no longer manage; throw; keeps the original stack.
                facade.Abort();
                throw;
            }
        }
    }
}
