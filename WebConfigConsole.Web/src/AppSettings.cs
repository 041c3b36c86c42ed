/*
 * Reads and writes appSettings entries in two ways. The static members read through
 * ConfigurationManager. The instance methods load the XML config file from disk on every call,
 * find the appSettings node, and locate an add element by its key with XPath. SetValue and
 * RemoveElement then write the whole document back with saveConfigDoc. ConfigType picks the file:
 * the app domain's config file or web.config mapped through the current HTTP context.
 * loadConfigDoc sets docName, which the save step reuses, so each save must follow a load in the
 * same call.
 */
namespace WebConfigConsole.Web
{
    using System;
    using System.Configuration;
    using System.IO;
    using System.Reflection;
    using System.Web;
    using System.Xml;

    public class AppSettings : AppSettingsReader
    {
        /// <summary>
        /// Holds the appSettings node of the document loaded most recently; each instance method
        /// reassigns it.
        /// </summary>
        private XmlNode node;
        /// <summary>
        /// Path set by loadConfigDoc and passed to saveConfigDoc. It may be a file: URI string
        /// rather than a plain path.
        /// </summary>
        private string docName = string.Empty;

        public AppSettings(ConfigFileType configType)
        {
            this.ConfigType = configType;
        }

        public ConfigFileType ConfigType { get; private set; }

        public static bool HasWizardAlreadyRun
        {
            get
            {
                // Reading this property also writes "True" to the file. The first read with the
                // key absent returns false, and every later read returns true. If the file has no
                // appSettings section, SetValue throws here.
                AppSettings appset = new AppSettings(ConfigFileType.AppConfig);
                string sHasWizarded = appset.GetAppConfigValue("hasWizardAlreadyRun");
                appset.SetValue("hasWizardAlreadyRun", "True");
                if (sHasWizarded == string.Empty)
                {
                    return false;
                }
                // bool.Parse throws on any stored text other than true or false, ignoring case and
                // surrounding whitespace.
                return bool.Parse(sHasWizarded);
            }
            set
            {
                AppSettings appset = new AppSettings(ConfigFileType.AppConfig);
                appset.SetValue("hasWizardAlreadyRun", value.ToString());
            }
        }

        public static string MenuFile
        {
            get
            {
                // Returns an empty string when the key is absent.
                return GetWebConfigValue("menuFile");
            }
        }

        public static string PasswordFile
        {
            get
            {
                return GetWebConfigValue("passwordFile");
            }
        }

        /// <summary>
        /// Reads the configuration loaded by the runtime, not the file on disk. A missing key gives
        /// an empty string rather than null.
        /// </summary>
        public static string GetWebConfigValue(string sKey)
        {
            if (ConfigurationManager.AppSettings[sKey] != null)
            {
                return ConfigurationManager.AppSettings[sKey];
            }

            return string.Empty;
        }

        public string GetAppConfigValue(string key)
        {
            try
            {
                XmlDocument cfgDoc = new XmlDocument();
                this.loadConfigDoc(cfgDoc);

                // select the 'appSettings' node
                this.node = cfgDoc.SelectSingleNode("//appSettings");

                // throw an exception if we didn't find the node
                if (this.node == null)
                {
                    throw new InvalidOperationException("appSettings section not found");
                }

                // The leading // searches from the document root, not from the appSettings node,
                // so the first add with this key anywhere in the file matches. A key containing an
                // apostrophe breaks the XPath expression; the exception is caught and an empty
                // string is returned.
                XmlElement xmlElement = (XmlElement)this.node.SelectSingleNode("//add[@key='" + key + "']");
                
                if (xmlElement == null)
                {
                    return string.Empty;
                }

                // An add element with no value attribute causes a null dereference here, which the
                // catch also turns into an empty string.
                return xmlElement.Attributes["value"].Value;
            }
            catch
            {
                // Any failure, such as a missing file, a missing section or bad XPath, gives the
                // same empty string as an absent key.
                return string.Empty;
            }
        }

        public bool RemoveElement(string elementKey)
        {
            try
            {
                XmlDocument cfgDoc = new XmlDocument();
                this.loadConfigDoc(cfgDoc);

                // select the 'appSettings' node
                this.node = cfgDoc.SelectSingleNode("//appSettings");

                // throw an exception if we didn't find the node
                if (this.node == null)
                {
                    throw new InvalidOperationException("appSettings section not found");
                }

                // If no element matches, SelectSingleNode returns null and RemoveChild throws, so
                // the method returns false. The same happens when the match lies outside
                // appSettings.
                this.node.RemoveChild(this.node.SelectSingleNode("//add[@key='" + elementKey + "']"));
                saveConfigDoc(cfgDoc, this.docName);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The load and section check sit outside the try, so a missing file or section throws.
        /// Only failures in lookup or save return false.
        /// </summary>
        public bool SetValue(string key, string value)
        {
            XmlDocument cfgDoc = new XmlDocument();
            this.loadConfigDoc(cfgDoc);

            // select the 'appSettings' node
            this.node = cfgDoc.SelectSingleNode("//appSettings");

            // throw an exception if we didn't find the node
            if (this.node == null)
            {
                throw new InvalidOperationException("appSettings section not found");
            }

            try
            {
                // select the 'add' element that contains the key
                XmlElement xmlElement = (XmlElement)this.node.SelectSingleNode("//add[@key='" + key + "']");

                if (xmlElement != null)
                {
                    // YES, so update the value
                    xmlElement.SetAttribute("value", value);
                }
                else
                {
                    // NO, so create a new element
                    XmlElement newElement = cfgDoc.CreateElement("add");
                    newElement.SetAttribute("key", key);
                    newElement.SetAttribute("value", value);
                    // A new key is appended as the last child of appSettings.
                    this.node.AppendChild(newElement);
                }

                // save the configuration file
                saveConfigDoc(cfgDoc, this.docName);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static string GetConnectionKeyValue(string sKey)
        {
            if (ConfigurationManager.ConnectionStrings[sKey] != null)
            {
                return ConfigurationManager.ConnectionStrings[sKey].ConnectionString;
            }

            // Unlike GetWebConfigValue, a missing connection string throws instead of returning
            // empty.
            throw new Exception("Could not read Web.Config Key: '" + sKey + "'");
        }

        private void loadConfigDoc(XmlDocument cfgDoc)
        {
            if (this.ConfigType == ConfigFileType.AppConfig)
            {
                // # the config file of the running program (a service host such as mono-service is not the entry assembly)
                this.docName = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            }
            else
            {
                this.docName = HttpContext.Current.Server.MapPath("web.config");
            }

            // Path.Combine returns the second argument unchanged when it is rooted, so the
            // assembly's CodeBase directory is used only when docName is relative. CodeBase is a
            // file: URI, which is why saveConfigDoc converts URIs.
            this.docName = Path.Combine(Path.GetDirectoryName(Assembly.GetAssembly(typeof(AppSettings)).CodeBase), this.docName);

            // load the config file
            cfgDoc.Load(this.docName);
        }

        private static void saveConfigDoc(XmlNode cfgDoc, string cfgDocPath)
        {
            // if the config file path is a URI, fetch the local file path
            if (cfgDocPath.Contains("file:"))
            {
                Uri cfgFile = new Uri(cfgDocPath);
                cfgDocPath = cfgFile.LocalPath;
            }

            // This overwrites the whole file. A null encoding lets the writer default to UTF-8,
            // and indented formatting rewrites the file's layout.
            XmlTextWriter xtw = new XmlTextWriter(cfgDocPath, null);
            xtw.Formatting = Formatting.Indented;
            try
            {
                cfgDoc.WriteTo(xtw);
                xtw.Flush();
                xtw.Close();
            }
            finally
            {
                xtw.Dispose();
            }
        }
    }
}
