using System;
using System.IO;
using System.Net;
using System.Configuration;
using System.Xml;
using Unity;
using ConfigModuleUtilsLibrary;

namespace RmsConfigModuleLibrary
{
    public class RmsConfigModule
    {
        private string filename = string.Empty;
        public void SetFilename(string file)
        {
            filename = file;
        }

        /// <summary>
        /// Determines the file to use. Uses RmsConfigPath config setting in
        /// the .Config file or uses "filename" if it has been set
        /// </summary>
        /// <returns></returns>
        private string GetFilename()
        {
            // A name set through SetFilename always wins over the app setting; an empty string
            // falls back to RmsConfigPath.
            if (!string.IsNullOrEmpty(filename))
                return filename;

            IConfigurationManager config = new ConfigurationManagerService();
            return config.AppSettings["RmsConfigPath"];
        }

        /// <summary>
        /// Loads the configuration and fills in default client and user names
        /// </summary>
        /// <returns></returns>
        private RmsConfiguration GetConfig()
        {
            // Every property read reloads the file, so values always reflect the file on disk at
            // that moment.
            var c = LoadConfiguration();
            c.ClientName = ValidateClientName(c.ClientName);
            c.UserName = ValidateUserName(c.UserName);
            return c;
        }


        private string ValidateUserName(string userName)
        {
            // An empty user name becomes "client" on read; it is only written back when some other
            // setter saves.
            if (string.IsNullOrEmpty(userName))
                return "client";
            return userName;
        }

        /// <summary>
        /// Helper method to validate the clientname.
        /// </summary>
        /// <param name="newClientName"></param>
        /// <returns></returns>
        private string ValidateClientName(string newClientName)
        {
            // An empty client name falls back to the injected host name, so NetworkConfiguration
            // must be set before any property is read.
            if (string.IsNullOrEmpty(newClientName))
                return NetworkConfiguration.HostName;
            return newClientName;
        }

        /// <summary>
        ///Loads the RmsConfiguration from the file or returns a new 
        ///RmsConfiguration
        /// </summary>
        /// <returns></returns>
        private RmsConfiguration LoadConfiguration()
        {
            var filename = GetFilename();
            // A missing, unreadable or malformed file all give a default configuration instead of
            // an error.
            if (File.Exists(filename))
            {
                RmsConfiguration config;
                try
                {
                    config = RmsConfigLoader.Load(filename) ?? new RmsConfiguration();
                }
                catch
                {
                    config = new RmsConfiguration();
                }
                return config;
            }
            return new RmsConfiguration();
        }

        [Dependency]
        public INetworkConfigService NetworkConfiguration { get; set; }

        public string ServerAddress
        {
            get
            {
                return GetConfig().ServerUrl;
            }
            set
            {
                // Each setter loads, changes one field and rewrites the whole file, so the
                // defaulted client and user names are persisted too.
                var config = GetConfig();
                config.ServerUrl = value;
                RmsConfigLoader.Save(config, GetFilename());
            }
        }


        /// <summary>
        /// By connecting to the server, this method gets the current version of RMS and the database version. It also gets
        /// the time sync status
        /// </summary>
        /// <param name="server"></param>
        /// <returns></returns>
        private string ServerVersion(string server)
        {
            // Checks the server argument, so the address being tested is refused if it ends
            // with "/#/".
            if (server != null && server.EndsWith("/#/"))
            {
                return "The Server Address should Not end with /#/" + Environment.NewLine + "Remove these characters and try again.";
            }

            // Works on a loaded copy and never saves it, so testing an address leaves the settings
            // file unchanged.
            var cnfg = GetConfig();
            cnfg.ServerUrl = server;
            try
            {
                var req = GetRequest(cnfg);
                using (var resp = (HttpWebResponse)req.GetResponse())
                {
                    var stream = resp.GetResponseStream();
                    if (stream != null)
                        return GenerateResponse(new StreamReader(stream).ReadToEnd());
                }
            }
            catch (Exception e)
            {
                // Any failure, including a missing HMSPort or a refused connection, is shown to
                // the user as its message text.
                return (e.Message);
            }

            return "No Response from Server";
        }

        /// <summary>
        /// Detrimines the value by executing the xPath against the XmlDocument
        /// </summary>
        /// <param name="xPath"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        private string GetValue(string xPath, XmlDocument doc)
        {
            var node = doc.SelectSingleNode(xPath);
            if (node != null) return node.InnerText;
            // A missing node throws so GenerateResponse reports the whole reply as unrecognised
            // instead of showing a partial version list.
            throw new Exception("Xml error"); ;
        }

        /// <summary>
        /// generates reponse based on the Xml response from the server
        /// including version number, database version and timesync status
        /// </summary>
        /// <param name="param">Xml string from the server</param>
        /// <returns>String reponse</returns>
        private string GenerateResponse(string param)
        {
            // Removes only Environment.NewLine pairs; bare line feeds stay and XmlDocument ignores
            // them between elements.
            param = param.Replace(Environment.NewLine, string.Empty);

            var doc = new XmlDocument();
            // Null resolver stops the document from fetching external DTDs or entities named in
            // the server reply.
            doc.XmlResolver = null;
            try
            {
                doc.LoadXml(param);
                var response = string.Empty;
                response += ("RMS Version: " + GetValue("/serverInfo/applicationVersion", doc));
                response += (Environment.NewLine + "Database: " + GetValue("/serverInfo/databaseVersion", doc));
                response += (Environment.NewLine + "TimeSync On: " + GetValue("/serverInfo/timesyncEnabled", doc));
                return response;
            }
            catch (Exception e)
            {
                return "Unrecognised Response from Server. Check the Server Address." +
                       Environment.NewLine + e.Message;
            }
        }

        /// <summary>
        /// Test method called by the UI including the server address as param.
        /// Calls the ServerVersion method and returns result.
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public string Test(string param)
        {
            return ServerVersion(param);
        }

        /// <summary>
        /// creates a request of hte server infoin xml
        /// </summary>
        /// <param name="config"></param>
        /// <returns></returns>
        private HttpWebRequest GetRequest(RmsConfiguration config)
        {
            var server = config.ServerUrl;
            server = server.Replace("http://", string.Empty);
            server = server.Replace("https://", string.Empty);

            string hmsPort = ConfigurationManager.AppSettings["HMSPort"];

            var address = "http://127.0.0.1:" + hmsPort + "/" + server + "?" + config.Password;
            var request = (HttpWebRequest)WebRequest.Create(address);
            request.Method = "GET";
            request.ContentType = "application/xml";
            request.Accept = "application/xml";
            return request;
        }


        public bool RmsEnabled
        {
            get
            {
                return GetConfig().Enabled;
            }
            set
            {
                var config = GetConfig();
                config.Enabled = value;
                RmsConfigLoader.Save(config, GetFilename());
            }
        }

        public string ClientName
        {
            get
            {
                return GetConfig().ClientName;
            }
            set
            {
                var config = GetConfig();
                // Empty input is replaced by the host name rather than stored empty.
                config.ClientName = ValidateClientName(value);
                RmsConfigLoader.Save(config, GetFilename());
            }
        }

        public bool TimeSync
        {
            get
            {
                return GetConfig().TimeSync;
            }
            set
            {
                var config = GetConfig();
                config.TimeSync = value;
                RmsConfigLoader.Save(config, GetFilename());
            }
        }

        /// <summary>
        /// Returns the RmsConfig username
        /// </summary>
        /// <returns>String value of username</returns>
        public string UserName { get { return GetConfig().UserName; } }

        public string Password
        {
            get
            {
                return GetConfig().Password;
            }
            set
            {
                var config = GetConfig();
                config.Password = value;
                RmsConfigLoader.Save(config, GetFilename());
            }
        }
    }

}
