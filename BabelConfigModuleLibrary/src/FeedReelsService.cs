/*
 * Exports and imports feed configuration XML files kept in a data source directory whose path is
 * read from the local machine registry. GetWebFeedReelsXml wraps each top-level file matching
 * "*config*.xml" in a feedreels document, giving each file a name and its content escaped as text.
 * SaveWebFeedReels takes a document of the same shape and can first delete the existing files. It
 * then writes each reel back as a feedconfig- or xportconfig- file and returns a status document
 * with one entry per reel. After saving, it switches the Xport flag and the running retriever, and
 * records an Xport server URL in the registry.
 */
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using BabelConfigModuleLibrary.RetrieverFacade;
using ConfigModuleUtilsLibrary.Registry;
using Microsoft.Win32;
using System.Web;
using System.IO;
using System.Collections.Generic;
using System;

namespace BabelConfigModuleLibrary
{
    /// <summary>
    /// Holds no instance state; every public call reads the data source directory from the registry
    /// again, so a change there takes effect on the next call.
    /// </summary>
    public class FeedReelsService
    {
        /// <summary>
        /// Registry key paths read and written under HKEY_LOCAL_MACHINE by GetRegSetting and
        /// SetRegSetting.
        /// </summary>
        private const string REG_PATH_DATA_SOURCE_DIR = "\\SOFTWARE\\Example Vendor\\Display Suite\\Babel\\Default\\Paths\\DataSourceDir";
        private const string REG_PATH_XPORT_SERVER_CONFIG_URL = "\\SOFTWARE\\Example Vendor\\Display Suite\\Babel\\Default\\WebServices\\XportServer";
        /// <summary>
        /// Retriever names passed to the retriever facade; SaveFeedReels stops one of them and
        /// starts the other.
        /// </summary>
        private const string RETRIEVER_RSS_NAME = "FlexData Syndication";
        private const string RETRIEVER_XPORT_NAME = "Xport Handler";

        /// <summary>
        /// Reels appear in the order Directory.GetFiles returns the files; a file that is not
        /// well-formed XML makes XDocument.Load throw, and the whole call fails.
        /// </summary>
        public string GetWebFeedReelsXml()
        {
            var dataSourceDirectory = GetDataSourceDirPathFromRegistry();

            string[] webConfigFiles = GetWebConfigFiles(dataSourceDirectory);

            // The escaped text is added as a string, so it is escaped again on output. "<a/>"
            // becomes "&lt;a/&gt;" and is written as "&amp;lt;a/&amp;gt;". SaveWebFeedReels
            // removes both levels.
            var xmlOutput = new XElement("feedreels",
                                         from fileEntry in webConfigFiles
                                         let doc = XDocument.Load(fileEntry)
                                         let name = GetFeedReelName(fileEntry)
                                         select new XElement("feedreel",
                                                             new XElement("name", name),
                                                             new XElement("value", EscapeContent(doc.ToString(SaveOptions.None)))));

            return xmlOutput.ToString(SaveOptions.None);
        }

        private static string[] GetWebConfigFiles(string dataSourceDirectory)
        {
            string[] webConfigFiles;

            // Only the top level is searched, and the pattern also matches names with neither
            // prefix, such as "settings-config.xml", whose reel name is then kept whole.
            webConfigFiles = Directory.GetFiles(dataSourceDirectory, "*config*.xml", SearchOption.TopDirectoryOnly);

            return webConfigFiles;
        }

        private static string GetFeedReelName(string fileEntry)
        {
            string feedReelName = GetFileNameWithoutPathAndExtension(fileEntry);

            // The checks leave out the hyphen but the removal counts it: "feedconfig-news" minus
            // 11 characters gives "news". Both checks run in turn, so
            // "feedconfig-xportconfig-news" loses both prefixes and gives "news".
            if (feedReelName.StartsWith("feedconfig"))
            {
                feedReelName = feedReelName.Remove(0, "feedconfig-".Length);
            }

            if (feedReelName.StartsWith("xportconfig"))
            {
                feedReelName = feedReelName.Remove(0, "xportconfig-".Length);
            }

            return feedReelName;
        }

        private static string GetFileNameWithoutPathAndExtension(string fileEntry)
        {
            return Path.GetFileNameWithoutExtension(Path.GetFileName(fileEntry));
        }

        /// <summary>
        /// Deletion runs before anything is written, so it never removes the new files. The same
        /// FeedReel objects carry their status from SaveFeedReels into the response.
        /// </summary>
        public string SaveWebFeedReels(string xmlWebFeedReels)
        {
            string dataSourceDirectory = GetDataSourceDirPathFromRegistry();

            DeleteExistingFeedReelsIfRequested(dataSourceDirectory, xmlWebFeedReels);

            IEnumerable<FeedReel> feedReelList = GetFeedReels(xmlWebFeedReels);

            SaveFeedReels(feedReelList, dataSourceDirectory);

            return GetFeedReelsResponse(feedReelList);
        }

        private static void DeleteExistingFeedReelsIfRequested(string dataSourceDirectory, string xmlWebFeedReels)
        {
            XDocument feedReelsDoc = XDocument.Parse(xmlWebFeedReels);

            // Only the exact lower-case value "true" deletes; any other value keeps the existing
            // files.
            string deleteExistingFeedReelsIfRequested = feedReelsDoc.Root.Attribute("deleteexistingfeedreels").Value;

            if (deleteExistingFeedReelsIfRequested == "true")
            {
                DeleteAllFeedConfigFiles(dataSourceDirectory);
            }                        
        }

        /// <summary>
        /// Uses the same pattern as the export, so it removes every top-level "*config*.xml" file,
        /// not only those with the two prefixes.
        /// </summary>
        private static void DeleteAllFeedConfigFiles(string dataSourceDirectory)
        {
            string[] webConfigFiles = GetWebConfigFiles(dataSourceDirectory);

            foreach (string webConfigFile in webConfigFiles)
            {
                File.Delete(webConfigFile);
            }
        }

        private static string GetFeedReelsResponse(IEnumerable<FeedReel> feedReelList)
        {
            // Gives one element per reel; InstalledSuccessfully is written as "true" or "false",
            // and ExceptionMessage stays empty for reels that saved.
            var reponseFeedReels = new XElement("responsefeedreels", 
                                                from feedReel in feedReelList 
                                                select new XElement("responsefeedreel",
                                                                    new XAttribute("name", feedReel.Name),
                                                                    new XAttribute("installedsuccessfully", feedReel.InstalledSuccessfully),
                                                                    new XAttribute("exceptionmessage", feedReel.ExceptionMessage)));

            return reponseFeedReels.ToString(SaveOptions.DisableFormatting);
        }

        private static void SaveFeedReels(IEnumerable<FeedReel> feedReelList, string dataSourceDirectory)
        {
            // ClearAllConfigFiles is called once with true and once with false, each time with the
            // directory read again from the registry rather than the dataSourceDirectory argument.
            FeedConfigModule.XportSetter.ClearAllConfigFiles(true,
                                                             GetRegSetting(REG_PATH_DATA_SOURCE_DIR));

            FeedConfigModule.XportSetter.ClearAllConfigFiles(false,
                                                             GetRegSetting(REG_PATH_DATA_SOURCE_DIR));

            // isXport is reassigned for every reel, so after the loop it holds the result for the
            // last reel whose check completed, and that result alone picks the retriever below.
            // With no reels it stays false and the RSS retriever is started.
            var isXport = false;

            // Takes the server attribute of the first saved Xport reel whose attribute is
            // non-empty; it stays empty if there is no such reel.
            var feedConfigUrl = string.Empty;

            foreach (var feedReel in feedReelList)
            {
                // A failure at any step marks only that reel as failed, with the exception
                // message, and the loop goes on to the next reel.
                try
                {
                    isXport = IsXportFeeds(feedReel);
                    
                    string fileName = GetFeedConfigFileName(dataSourceDirectory, feedReel, isXport);

                    DeleteFileIfItExists(fileName);

                    string content = UnEscapeContent(feedReel);
                    
                    SaveContentToFeedConfigFile(fileName, content);

                    feedReel.InstalledSuccessfully = true;

                    if (isXport && feedConfigUrl == string.Empty)
                    {
                        feedConfigUrl = XportUrl(feedReel);
                    }
                }
                catch (Exception ex)
                {
                    feedReel.InstalledSuccessfully = false;

                    feedReel.ExceptionMessage = ex.Message;
                }
            }

            var retrieverFacadeService = new IRetrieverFacadeservice();

            // In the Xport branch the URL is written to the registry even when it is empty.
            if (isXport)
            {
                FeedConfigModule.XportSetter.SetUseXport(true);
                retrieverFacadeService.StopRetriever(RETRIEVER_RSS_NAME);
                retrieverFacadeService.StartRetriever(RETRIEVER_XPORT_NAME);
                SetRegSetting(REG_PATH_XPORT_SERVER_CONFIG_URL, RegistryValueKind.String, feedConfigUrl);
            }
            else
            {
                FeedConfigModule.XportSetter.SetUseXport(false);
                retrieverFacadeService.StopRetriever(RETRIEVER_XPORT_NAME);
                retrieverFacadeService.StartRetriever(RETRIEVER_RSS_NAME);
            }            
        }

        private static void SetRegSetting(string path, RegistryValueKind kind, string value)
        {
            IRegistry registryService = new RegistryService();
            registryService.SetValue(RegistryHive.LocalMachine, kind, path, value);
        }

        private static void SaveContentToFeedConfigFile(string fileName, string content)
        {
            // Parsing before saving means content that is not well-formed XML fails this reel
            // without creating a file, although the old file was already deleted.
            var xmlFeedConfig = XDocument.Parse(content);
            xmlFeedConfig.Save(fileName);
        }

        private static string GetFeedConfigFileName(string dataSourceDirectory, FeedReel feedReel, bool isXport)
        {
            if (isXport)
            {
                return GetPathInsideDirectory(dataSourceDirectory, "xportconfig-" + feedReel.Name + ".xml");
            }
            else
            {
                return GetPathInsideDirectory(dataSourceDirectory, "feedconfig-" + feedReel.Name + ".xml");
            }

        }

        /// <summary>
        /// Resolves the joined path and throws ArgumentException if it falls outside the directory;
        /// SaveFeedReels records that as the reel's failure. For example, the name "a\..\..\b"
        /// becomes "feedconfig-a\..\..\b.xml", which resolves one level above the directory and is
        /// rejected.
        /// </summary>
        private static string GetPathInsideDirectory(string directory, string fileName)
        {
            string baseDirectory = Path.GetFullPath(string.IsNullOrEmpty(directory) ? "." : directory);

            // The trailing separator stops a sibling such as "C:\Data2" from passing a prefix
            // check against "C:\Data".
            if (!baseDirectory.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseDirectory += Path.DirectorySeparatorChar;
            }

            string fullPath = Path.GetFullPath(Path.Combine(baseDirectory, fileName));

            if (!fullPath.StartsWith(baseDirectory, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("The feed reel name does not denote a file in the data source directory.");
            }

            // Returns the unresolved join of the original argument, so an empty directory gives a
            // bare file name relative to the current directory.
            return Path.Combine(directory, fileName);
        }
        
        private static bool IsXportFeeds(FeedReel feedReel)
        {
            // Content still carries one level of escaping, so HTML decoding restores the markup
            // before parsing. The match is case-sensitive on both the attribute name and the value
            // "true".
            var xmlFeedConfigContent = HttpUtility.HtmlDecode(feedReel.Content);

            var xmlFeedConfig = XDocument.Parse(xmlFeedConfigContent);

            return xmlFeedConfig.Root.Attributes().Any(attrib => attrib.Name == "xport" && attrib.Value == "true");
        }

        private static string XportUrl(FeedReel feedReel)
        {
            var xmlFeedConfigContent = HttpUtility.HtmlDecode(feedReel.Content);

            var xmlFeedConfig = XDocument.Parse(xmlFeedConfigContent);

            // Returns the root's server attribute, or an empty string when the root has none.
            foreach (var attrib in xmlFeedConfig.Root.Attributes())
            {
                if (attrib.Name == "server")
                {
                    return attrib.Value;
                }
            }

            return string.Empty;
        }

        private static void DeleteFileIfItExists(string fileName)
        {
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }
        }

        private static IEnumerable<FeedReel> GetFeedReels(string xmlWebFeedReels)
        {
            var feedReelList = new List<FeedReel>();

            var doc = XDocument.Parse(xmlWebFeedReels);
                        
            // ToList builds the objects once. A lazy query would create new FeedReel instances on
            // each enumeration, and the status set in SaveFeedReels would not reach the response.
            // Descendants finds feedreel elements at any depth.
            feedReelList = (from feedReel in doc.Descendants("feedreel")
                            select new FeedReel
                            {
                                Name = feedReel.Element("name").Value,
                                Content = feedReel.Element("value").Value,
                                ExceptionMessage = "",
                                InstalledSuccessfully = false,
                            }).ToList<FeedReel>();

            return feedReelList;
        }

        private static string UnEscapeContent(FeedReel feedReel)
        {
            // Parsing the text as markup and reading InnerText reverses EscapeContent.
            // "&lt;a/&gt;" gives "<a/>".
            var xmlDocDeserializer = new XmlDocument();

            XmlElement xmlTempElement = xmlDocDeserializer.CreateElement("root");

            xmlTempElement.InnerXml = feedReel.Content;

            return xmlTempElement.InnerText;
        }

        private static string EscapeContent(string content)
        {
            var xmlDoc = new XmlDocument();

            XmlElement xmlElement = xmlDoc.CreateElement("root");

            // Setting InnerText and reading InnerXml escapes markup. "<a/>" gives "&lt;a/&gt;".
            xmlElement.InnerText = content;

            return xmlElement.InnerXml;
        }

        #region Get reg

        /// <summary>
        /// Reads from HKEY_LOCAL_MACHINE and casts a found value to string; a missing value gives
        /// an empty string.
        /// </summary>
        private static string GetRegSetting(string path)
        {
            IRegistry registryService = new RegistryService();

            object value = registryService.GetValue(hive: RegistryHive.LocalMachine,
                                                    key: path);

            if (value != null)
            {
                return (string)value;
            }

            return string.Empty;
        }

        private static string GetDataSourceDirPathFromRegistry()
        {
            return GetRegSetting(REG_PATH_DATA_SOURCE_DIR);
        }      

        #endregion Get reg
    }
}
