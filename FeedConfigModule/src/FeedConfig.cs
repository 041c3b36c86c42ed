/*
 * Reads, saves, renames, deletes and previews XML feed configurations stored as
 * feedconfig-<name>.xml files, and lists the feed forms kept in per-feed subdirectories of a form
 * directory. Previews and XAML forms come from XSLT 2.0 stylesheets run through AltovaXML. The
 * preview steps hand results to each other through fixed file names in the preview temp directory,
 * so each step reads the file the step before it wrote. The xport members read the data source
 * directory and server address from the local-machine registry, download the server's catalogue
 * and write one xportconfig-<name>.xml per picked feed. Several public operations report their
 * outcome as the strings "True" or "False" rather than as a bool.
 */
namespace FeedConfigModule
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Threading;
    using System.Xml;
    using System.Xml.Linq;
    using CALLABEX.IS.Janus;
    using Altova.AltovaXML;
    using ConfigModuleUtilsLibrary;
    using ConfigModuleUtilsLibrary.Registry;
    using Unity;
    using Microsoft.Win32;

    /// <summary>
    /// Unity sets the two [Dependency] properties after construction.
    /// </summary>
    [ConfigModule("FeedConfig")]
    [RegisteredService(typeof(IFeedConfig))]
    public class FeedConfig : IConfigModule, IFeedConfig
    {
        private const string FeedConfigNameSpace = @"http://schemas.nordavo.com/feedconfig";
        private const string FlexFormNameSpace = @"http://schemas.nordavo.com/flexform";
        private const string FeedConfigFilePrefix = @"feedconfig-";
        private const string FeedConfigFileExt = @".xml";
        private const string FeedFormFileName = @"form.xml";
        /// <summary>
        /// Registry value, under HKEY_LOCAL_MACHINE, whose data names the directory where
        /// feedconfig- and xportconfig- files are cleared and where xport files are written.
        /// </summary>
        private const string RegDataSrcDir = XportSetter.RegDataSrcDir;
        private IConfigurationManager _ConfigurationManager = null;
        /// <summary>
        /// These directory and stylesheet paths stay empty strings until the ConfigurationManager
        /// setter copies them from app settings, so the feed and preview members need that
        /// injection first.
        /// </summary>
        private string feedConfigDir = String.Empty;
        private string feedFormDir = String.Empty;
        private string feedToXamlXslt = String.Empty;
        private string feedPreviewXslt1 = String.Empty;
        private string feedPreviewXslt2 = String.Empty;
        private string feedPreviewTempDir = String.Empty;
        private string feedPreviewOutput = String.Empty;
        private string feedPreviewXsltXport = String.Empty;

        [Dependency]
        public IFileSystem FileSystem { get; set; }

        [Dependency]
        public IConfigurationManager ConfigurationManager
        {
            get { return _ConfigurationManager; }
            set
            {
                // Must be stored first, because the following lines read the settings back through
                // the ConfigurationManager getter, which returns this field.
                _ConfigurationManager = value;
                feedConfigDir = ConfigurationManager.AppSettings["FeedConfigPath"];
                feedFormDir = ConfigurationManager.AppSettings["FeedFormPath"];
                feedToXamlXslt = ConfigurationManager.AppSettings["FeedToXamlXslt"];
                feedPreviewXslt1 = ConfigurationManager.AppSettings["FeedPreviewXsltMain"];
                feedPreviewXslt2 = ConfigurationManager.AppSettings["FeedPreviewXsltTester"];
                feedPreviewTempDir = ConfigurationManager.AppSettings["FeedPreviewTempPath"];
                feedPreviewOutput = ConfigurationManager.AppSettings["FeedPreviewOutput"];
                feedPreviewXsltXport = ConfigurationManager.AppSettings["FeedPreviewXsltXport"];
            }
        }
        #region IConfigModuleInterface

        public event EventHandler NotificationFromConfigModule;

        /// <summary>
        /// Builds &lt;Feeds&gt;&lt;Feed id="…" type="…"&gt;name&lt;/Feed&gt;…&lt;/Feeds&gt; from
        /// the config files. Each entry's text is the feed's name attribute, its id is the feedform
        /// attribute of processing-instructions/view, and its type is looked up in AvailableFeeds
        /// by that id. For example, a view with feedform="weather", where AvailableFeeds lists id
        /// weather with label Weather, yields &lt;Feed id="weather" type="Weather"&gt;. The setter
        /// discards its value.
        /// </summary>
        public string ConfiguredFeeds
        {
            get
            {
                // for each file in data source directory
                // retrieve the feedconfig section containing configured feeds data
                if (Directory.Exists(feedConfigDir) && AvailableFeeds != String.Empty)
                {
                    // Reached only when feedConfigDir exists and AvailableFeeds is non-empty,
                    // which needs feedFormDir to exist; AvailableFeeds is computed again here,
                    // rescanning the form directories.
                    XmlDocument availableFeeds = new XmlDocument();
                    availableFeeds.LoadXml(this.AvailableFeeds);

                    XmlNodeList netStorageFeeds = availableFeeds.SelectNodes("/Feeds/Feed");
                    XmlDocument document2return = new XmlDocument();
                    XmlElement root = document2return.CreateElement("Feeds");
                    document2return.AppendChild(root);
                    DirectoryInfo dirTravler = new DirectoryInfo(feedConfigDir);
                    // The pattern matches feedconfig followed by anything before .xml, which is
                    // wider than the feedconfig- prefix used when saving.
                    FileInfo[] files = dirTravler.GetFiles("feedconfig*" + FeedConfigFileExt);
                    foreach (FileInfo file in files)
                    {
                        // load each file as xml and extract relevant section
                        XNamespace schemaNameSpace = FeedConfigNameSpace;
                        string feedConfigFilePath = Path.Combine(feedConfigDir, file.Name);
                        // A file that isn't well-formed XML makes XElement.Parse throw, and the
                        // whole getter fails rather than skipping that file.
                        XElement xmlDoc = XElement.Parse(File.ReadAllText(feedConfigFilePath));
                        // Only files whose root has a direct feed child in FeedConfigNameSpace
                        // produce an entry; other files are skipped.
                        XElement tempDoc = xmlDoc.Element(schemaNameSpace + "feed");
                        if (tempDoc != null)
                        {
                            XmlElement node = document2return.CreateElement("Feed");
                            // feed name
                            XAttribute attribute = tempDoc.Attribute("name");
                            if (attribute != null)
                            {
                                node.InnerText = attribute.Value;
                            }

                            // processing instruction
                            XElement el = tempDoc.Element(schemaNameSpace + "processing-instructions");
                            if (el != null)
                            {
                                XElement tempdoc = el.Element(schemaNameSpace + "view");
                                if (tempdoc != null)
                                {
                                    attribute = tempdoc.Attribute("feedform");
                                    if (attribute != null)
                                    {
                                        node.SetAttribute("id", attribute.Value);
                                        if(netStorageFeeds != null)
                                        {
                                            // type starts empty, so a feedform id with no match in
                                            // AvailableFeeds still carries an empty type
                                            // attribute.
                                            node.SetAttribute("type", "");
                                            foreach(XmlNode netStorageFeed in netStorageFeeds)
                                            {
                                                // Ids are compared exactly, ordinal and
                                                // case-sensitive, and the first match wins;
                                                // AvailableFeeds sets both id and type on every
                                                // entry it writes, so both lookups find a value.
                                                if (netStorageFeed.Attributes.GetNamedItem("id").Value == attribute.Value)
                                                {
                                                    node.SetAttribute("type", netStorageFeed.Attributes.GetNamedItem("type").Value);
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }

                            }
                            else
                            {
                                // Without processing-instructions the entry gets empty id and
                                // type; when processing-instructions exists but has no view or
                                // feedform, neither attribute is written.
                                node.SetAttribute("id", "");
                                node.SetAttribute("type", "");
                            }
                            root.AppendChild(node);
                        }
                    }
                    return document2return.OuterXml;
                }
                return String.Empty;
            }
            set { }
        }

        /// <summary>
        /// Lists each subdirectory of feedFormDir whose en\form.xml has an identifier element with
        /// an id attribute and a label child, as &lt;Feed id="id"
        /// type="label"&gt;label&lt;/Feed&gt;. The English form is read whatever the current
        /// culture is. The setter discards its value.
        /// </summary>
        public string AvailableFeeds
        {
            get
            {
                if (Directory.Exists(feedFormDir))
                {
                    XmlDocument document2return = new XmlDocument();
                    XmlElement root = document2return.CreateElement("Feeds");
                    document2return.AppendChild(root);
                    DirectoryInfo dirTravler = new DirectoryInfo(feedFormDir);
                    DirectoryInfo[] dirs = dirTravler.GetDirectories();
                    foreach (DirectoryInfo dirInfo in dirs)
                    {
                        // load each file as xml and extract relevant section
                        XNamespace schemaNameSpace = FlexFormNameSpace;
                        string feedFormFilePath = Path.Combine(dirInfo.FullName, @"en\form.xml");
                        // Every subdirectory must contain en\form.xml: a missing or malformed file
                        // throws and aborts the whole listing.
                        XElement rootEl = XElement.Parse(System.IO.File.ReadAllText(feedFormFilePath));
                        XElement identEl = rootEl.Element(schemaNameSpace + "identifier");
                        if (identEl != null)
                        {
                            var identifier = identEl.Attribute("id");
                            var label = identEl.Element(schemaNameSpace + "label");
                            if (label != null && identifier != null)
                            {
                                XmlElement node = document2return.CreateElement("Feed");
                                node.SetAttribute("id", identifier.Value);
                                node.SetAttribute("type", label.Value);
                                node.InnerText = label.Value;
                                root.AppendChild(node);
                            }
                        }
                    }
                    return document2return.OuterXml;
                }
                return String.Empty;
            }
            set { }
        }

        /// <summary>
        /// Returns the text of feedconfig-&lt;name&gt;.xml, or empty when feedConfigDir is missing.
        /// A missing file throws FileNotFoundException from readTextFileIfExists, a read error
        /// yields empty, and a name containing path separators throws ArgumentException.
        /// </summary>
        public string GetConfigSettings(string sFeedConfigName)
        {
            if (Directory.Exists(feedConfigDir))
            {
                string feedConfigFilePath = this.getFeedConfigFilePath(sFeedConfigName);
                return readTextFileIfExists(feedConfigFilePath);
            }
            return String.Empty;
        }

        /// <summary>
        /// Reads feedFormDir\&lt;name&gt;\&lt;two-letter language&gt;\form.xml; for example, name
        /// weather under culture fr-FR gives feedFormDir\weather\fr\form.xml. The guard checks
        /// feedConfigDir, and when that directory is missing this throws instead of returning
        /// empty.
        /// </summary>
        public string GetFeedDefinition(string sFeedConfigName)
        {
            if (Directory.Exists(feedConfigDir))
            {
                string formPath = Path.Combine(feedFormDir, checkedName(sFeedConfigName));
                formPath = Path.Combine(formPath, Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName);
                formPath = Path.Combine(formPath, FeedFormFileName);
                return readTextFileIfExists(formPath);
            }
            else
            {
                throw new Exception("Path does not exist: " + feedConfigDir);
            }
        }

        public string GetFeedFormAuthenticated(string feedParams)
        {
            return this.getFeedForm(feedParams, true);
        }
        public string GetFeedFormUnAuthenticated(string feedParams)
        {
            return this.getFeedForm(feedParams, false);
        }
        /// <summary>
        /// Produces XAML by running the feedToXamlXslt stylesheet over the culture-specific
        /// form.xml, passing whether the caller is authenticated and which config file to use.
        /// feedParams holds the form identifier and the config name on two lines: "weather" +
        /// NewLine + "home" reads form weather and points the stylesheet at feedconfig-home.xml. A
        /// missing file, a failed delete or a transform error gives an empty string.
        /// </summary>
        private string getFeedForm(string feedParams, bool bAuthenticated)
        {
            string[] feedFormPath = feedParams.Split(new string[] { System.Environment.NewLine }, System.StringSplitOptions.None); ;
            // Exactly one Environment.NewLine separator is accepted; none, or an extra line, gives
            // a length other than two and throws, and on Windows a bare \n does not split.
            if(feedFormPath.Length != 2)
            {
                throw new Exception("getFeedForm: feedParams should be made up of two parts");
            }

            string feedFormIdentifier = feedFormPath[0].Trim();
            string feedConfigName = feedFormPath[1].Trim();
            if (Directory.Exists(feedConfigDir))
            {
                // An identifier containing path separators, or equal to . or .., throws
                // ArgumentException to the caller here, outside the try.
                string formPath = Path.Combine(feedFormDir, checkedName(feedFormIdentifier.ToString()));
                formPath = Path.Combine(formPath, Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName);
                formPath = Path.Combine(formPath, FeedFormFileName);
                if (File.Exists(formPath) == false)
                {
                    return String.Empty;
                }

                // form.xaml beside form.xml is removed first; if it exists and can't be deleted,
                // nothing is transformed.
                string xamlFilePath = Path.ChangeExtension(formPath, ".xaml");
                if (deleteFile(xamlFilePath) == false)
                {
                    return String.Empty;
                }

                // When the stylesheet file is missing, execution falls through to the empty return
                // at the end.
                if (File.Exists(feedToXamlXslt))
                {
                    try
                    {
                        Altova.AltovaXML.Application altovaxml = new Altova.AltovaXML.Application();
                        string feedFileName = FeedConfigFilePrefix + feedConfigName + FeedConfigFileExt;
                        // An invalid config name throws here inside the try, so the catch below
                        // turns it into an empty string.
                        string feedConfigFilePath = Path.Combine(feedConfigDir, checkedName(feedFileName));
                        altovaxml.XSLT2.XSLFileName = feedToXamlXslt;
                        altovaxml.XSLT2.InputXMLFileName = formPath;
                        // External parameters are read as XPath expressions, so each value is
                        // wrapped in single quotes to form a string literal; bAuthenticated
                        // becomes 'True' or 'False'.
                        altovaxml.XSLT2.AddExternalParameter("authenticated", "'" + bAuthenticated + "'");
                        // Doubling a quote escapes it inside an XPath 2.0 literal, so a path such
                        // as C:\it's\f.xml is passed as 'C:\it''s\f.xml'.
                        altovaxml.XSLT2.AddExternalParameter("feedconfig-file-path", "'" + feedConfigFilePath.Replace("'", "''") + "'");
                        string xaml = altovaxml.XSLT2.ExecuteAndGetResultAsString();
                        return xaml;
                    }
                    catch (Exception)
                    {
                        return String.Empty;
                    }
                }
            }
            return String.Empty;
        }

        /// <summary>
        /// Returns "True" when the file is gone afterwards, including when it never existed, and
        /// "False" only when File.Delete throws. An invalid name throws from getFeedConfigFilePath
        /// before the try.
        /// </summary>
        public string DeleteConfigSettings(string sFeedConfigName)
        {
            string feedConfigFilePath = getFeedConfigFilePath(sFeedConfigName);
            try
            {
                // delete if exists
                if (File.Exists(feedConfigFilePath))
                {
                    File.Delete(feedConfigFilePath);
                }
            }
            catch (Exception)
            {
                return false.ToString();
            }
            return true.ToString();
        }

        /// <summary>
        /// Takes the file name from the name attribute of feed-config/feed, both in
        /// FeedConfigNameSpace, and replaces any existing file with the text as given. Malformed
        /// XML throws from Parse, and input without that element path or name attribute throws
        /// InvalidOperationException from First().
        /// </summary>
        public string SaveConfigSettings(string sSettingsXml)
        {
            // get the name
            XNamespace schemaNameSpace = FeedConfigNameSpace;
            XDocument xmlDoc = XDocument.Parse(sSettingsXml);
            var tempDoc = from x in xmlDoc.Elements(schemaNameSpace + "feed-config").Elements(schemaNameSpace + "feed").Attributes("name")
                          select x;
            string feedConfigName = tempDoc.First().Value;
            string feedConfigFilePath = getFeedConfigFilePath(feedConfigName);
            if (deleteFile(feedConfigFilePath) == false)
            {
                return false.ToString();
            }
            // The old file is already deleted when this write runs, so a failed write leaves no
            // config file under that name.
            if (saveToTextFile(sSettingsXml, feedConfigFilePath) == false)
            {
                return false.ToString();
            }
            return true.ToString();
        }

        /// <summary>
        /// Downloads a feed from uri into feedpreview.xml in the preview temp directory and
        /// transforms it with feedPreviewXsltXport into feedPreviewOutput, returning "True" only if
        /// every step succeeds. Earlier copies of both files are removed first, so after a later
        /// failure the output location holds no earlier result. The intermediate file has the same
        /// name PreviewFeed uses in that directory.
        /// </summary>
        public string PreviewXport(string uri)
        {
            if (uri == String.Empty)
                return false.ToString();

            // create a <result> element in feedpreview.xml
            var preview = feedPreviewTempDir + @"\feedpreview.xml";
            if (deleteFile(preview) == false)
            {
                return false.ToString();
            }

            // delete destination file
            if (deleteFile(feedPreviewOutput) == false)
            {
                return false.ToString();
            }

            var response = Download(uri);
            if(response == String.Empty)
            {
                return false.ToString();
            }

            // A response body starting with <Error> is treated as failure.
            if(response.StartsWith("<Error>"))
            {
                return false.ToString();
            }

            // Stick it into the preview location
            try
            {
                // StreamWriter(path) overwrites the file as UTF-8, and the using block closes it
                // before the transform below reads it.
                using (StreamWriter s = new StreamWriter(preview))
                {
                    s.Write(response);
                }
            }
            catch (Exception)
            {
                return false.ToString();
            }
            
            // convert feedconfig to xaml
            try
            {
                var app = new Altova.AltovaXML.Application();
                app.XSLT2.XSLFileName = feedPreviewXsltXport;
                app.XSLT2.InputXMLFileName = preview;
                // Execute writes the result straight to feedPreviewOutput instead of returning it.
                app.XSLT2.Execute(feedPreviewOutput);
                PreviewDebug();
            }
            catch (Exception)
            {
                return false.ToString();
            }

            return true.ToString();    
        }
        /// <summary>
        /// Renders unsaved settings through three files: the settings go to feedconfig-preview.xml,
        /// feedPreviewXslt1 turns that into feedpreview.xml, and feedPreviewXslt2 turns that into
        /// feedPreviewOutput. Each step reads the previous step's file, so the three deletes at the
        /// start keep an earlier run's file from being picked up. File and first-transform failures
        /// return "False", and a failure in the second transform returns an empty string.
        /// </summary>
        public string PreviewFeed(string sSettingsXML)
        {
            string feedConfigPreviewFilePath = Path.Combine(feedPreviewTempDir, FeedConfigFilePrefix + "preview.xml");
            string previewIntermediateFile = Path.Combine(feedPreviewTempDir, "feedpreview" + FeedConfigFileExt);

            if (deleteFile(feedConfigPreviewFilePath) == false)
            {
                return false.ToString();
            }

            if (deleteFile(previewIntermediateFile) == false)
            {
                return false.ToString();
            }

            if (deleteFile(feedPreviewOutput) == false)
            {
                return false.ToString();
            }

            // 2. save the settings in preview file
            if (saveToTextFile(sSettingsXML, feedConfigPreviewFilePath) == false)
            {
                return false.ToString();
            }

            // The stylesheets are checked only after the settings file has been written, so a
            // missing stylesheet still leaves feedconfig-preview.xml behind.
            if (File.Exists(feedPreviewXslt1) == false)
            {
                return false.ToString();
            }
            if (File.Exists(feedPreviewXslt2) == false)
            {
                return false.ToString();
            }

            try
            {
                // 2. xslt conversion intermediate file
                var app = new Altova.AltovaXML.Application();
                app.XSLT2.XSLFileName = feedPreviewXslt1;
                app.XSLT2.InputXMLFileName = feedConfigPreviewFilePath;
                app.XSLT2.Execute(previewIntermediateFile);
            }
            catch (Exception)
            {
                return false.ToString();
            }

            try
            {
                // 3. xslt conversion to xaml
                var app = new Altova.AltovaXML.Application();
                app.XSLT2.XSLFileName = feedPreviewXslt2;
                app.XSLT2.InputXMLFileName = previewIntermediateFile;
                app.XSLT2.Execute(feedPreviewOutput);
                PreviewDebug();
            }
            catch (Exception)
            {
                return String.Empty;
            }

            return true.ToString();    
        }

        private void PreviewDebug()
        {
        }

        /// <summary>
        /// Expects XML with old and new child elements, such as
        /// &lt;rename&gt;&lt;old&gt;a&lt;/old&gt;&lt;new&gt;b&lt;/new&gt;&lt;/rename&gt;; the root
        /// name is not checked. It reads feedconfig-a.xml through FileSystem, sets the feed's name
        /// attribute to b, writes feedconfig-b.xml and only then deletes the old file, so an error
        /// before the delete leaves the original in place. Missing old/new elements or a feed
        /// without a name attribute throw NullReferenceException; otherwise the result is "True".
        /// </summary>
        public string RenameFeedConfig(string renameXmlStr)
        {
            bool success = false;
            XElement renameXml = XElement.Parse(renameXmlStr);
            string oldName = renameXml.Element("old").Value;
            string newName = renameXml.Element("new").Value;

            string oldPathAndName = getFeedConfigFilePath(oldName);
            string newPathAndName = getFeedConfigFilePath(newName);
            string fileContents = this.FileSystem.ReadTextFile(oldPathAndName);
            XElement fileXml = XElement.Parse(fileContents);
            XNamespace schemaNameSpace = FeedConfigNameSpace;
            fileXml.Element(schemaNameSpace + "feed").Attribute("name").SetValue(newName);
            // Checked only after the old file is read and parsed; an existing target aborts with
            // UnauthorizedAccessException before anything is written.
            if (FileSystem.FileExists(newPathAndName))
            {
                throw new UnauthorizedAccessException("File exists: " + newPathAndName);
            }
            // XElement.ToString re-serializes the element, so the written text is reformatted and
            // carries no XML declaration.
            FileSystem.WriteTextFile(newPathAndName, fileXml.ToString());
            FileSystem.DeleteFile(oldPathAndName);
            success = true;
            return success.ToString();
        }

        /// <summary>
        /// For example, news gives feedConfigDir\feedconfig-news.xml; the whole file name goes
        /// through checkedName, so a name containing a separator throws ArgumentException.
        /// </summary>
        private string getFeedConfigFilePath(string sFeedConfigName)
        {
            string feedConfigFileName = FeedConfigFilePrefix + sFeedConfigName + FeedConfigFileExt;
            string feedConfigFilePath = Path.Combine(feedConfigDir, checkedName(feedConfigFileName));
            return feedConfigFilePath;
        }

        /// <summary>
        /// Accepts only a bare file name. Path.GetFileName strips any directory part, so for ..\x
        /// it returns x, which differs from the input and throws. . and .. are rejected separately
        /// because GetFileName returns them unchanged.
        /// </summary>
        private static string checkedName(string name)
        {
            if (Path.GetFileName(name) != name || name == "." || name == "..")
            {
                throw new ArgumentException("Invalid name: " + name);
            }
            return name;
        }

        /// <summary>
        /// A missing file throws FileNotFoundException, while an error opening or reading an
        /// existing file returns an empty string; the reader is closed in finally either way.
        /// </summary>
        private static string readTextFileIfExists(string fileNamePath)
        {
            if (File.Exists(fileNamePath))
            {
                StreamReader sr = null;
                string contents;
                try
                {
                    sr = File.OpenText(fileNamePath);
                    contents = sr.ReadToEnd();
                }
                catch
                {
                    contents = String.Empty;
                }
                finally
                {
                    if (sr != null)
                    {
                        sr.Close();
                    }
                }
                return contents;
            }
            else
            {
                throw new FileNotFoundException(fileNamePath);
            }
        }

        /// <summary>
        /// Creates the parent directory when needed and overwrites the file with the text plus a
        /// line terminator from WriteLine; any exception becomes false.
        /// </summary>
        private bool saveToTextFile(string sFileText, string filePath)
        {
            bool bRetVal = true;
            StreamWriter file = null;

            try
            {
                var dir = System.IO.Path.GetDirectoryName(filePath);
                if (System.IO.Directory.Exists(dir) == false)
                {
                    System.IO.Directory.CreateDirectory(dir);
                }
                file = new StreamWriter(filePath);
                file.WriteLine(sFileText);
            }
            catch(Exception)
            {
                bRetVal = false;
            }
            finally
            {
                if (file != null)
                {
                    file.Close();
                }
            }
            return bRetVal;
        }

        /// <summary>
        /// True means the file is absent afterwards, either because it never existed or because the
        /// delete succeeded; false only when File.Delete throws.
        /// </summary>
        private bool deleteFile(string filePath)
        {
            if (File.Exists(filePath))
            {
                try
                {
                    File.Delete(filePath);
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region xport support
        /// <summary>
        /// Deletes every feedconfig-*.xml file directly in the data source directory named by the
        /// registry value.
        /// </summary>
        public void ClearFeedReels(string param)
        {
            XportSetter.ClearAllConfigFiles(false, GetRegSetting(RegDataSrcDir));
        }

        /// <summary>
        /// Both accessors go to the same local-machine registry value on every access, so nothing
        /// is cached here.
        /// </summary>
        public string XportServerAddress {
            get { return GetXportServerAddressFromReg(); }
            set { SetXportAddress(value); }
        }

        public bool IsDormouse {
            get { return XportSetter.IsDormouse(); }
        }

        /// <summary>
        /// Apart from the NUC case, the first line of the UseXport file is parsed with
        /// Boolean.Parse, which ignores case and surrounding spaces. A missing file, an empty file
        /// or any other text gives false.
        /// </summary>
        public bool UseXport
        { 
            get 
            {
                // always use xport on a nuc
                if (XportSetter.IsNUC())
                {
                    return true;
                }
            
                try
                {
                    bool value = Boolean.Parse(GetIsXportFromReg());
                    return value;
                }
                catch
                {    
                    return false;
                }
            }
            // XportSetter.SetUseXport ignores the value on a NUC, consistent with the getter
            // forcing true there.
            set {
                XportSetter.SetUseXport(value);
            }
        }

        public bool UsingXport()
        {
            return UseXport;
        }

        /// <summary>
        /// use must parse as a boolean; other text throws FormatException to the caller.
        /// </summary>
        public void RemoteSetUseXport(string use)
        {
            XportSetter.SetUseXport(Boolean.Parse(use));
        }
        #endregion

        /// <summary>
        /// Reads a value under HKEY_LOCAL_MACHINE; a null result gives an empty string, and a value
        /// that isn't a string makes the cast throw InvalidCastException.
        /// </summary>
        private static string GetRegSetting(string path)
        {
            IRegistry service = new RegistryService();
            object value = service.GetValue(RegistryHive.LocalMachine, path);
            if (value != null)
            {
                return (string) value;
            }
            return String.Empty;
        }

        private static void SetRegSetting(string path, RegistryValueKind kind, string value)
        {
            IRegistry service = new RegistryService();
            service.SetValue(RegistryHive.LocalMachine, kind, path, value);
        }

        private static void SetXportAddress(string address)
        {
            var path = @"\SOFTWARE\Inspiration Matters\NordaVo\Babel\Default\WebServices\XportServer";
            SetRegSetting(path, RegistryValueKind.String, address);
        }

        private static string GetXportServerAddressFromReg()
        {
            var path = @"\SOFTWARE\Inspiration Matters\NordaVo\Babel\Default\WebServices\XportServer";
            return GetRegSetting(path);

        }

        /// <summary>
        /// Reads the first line of the file at XportSetter.PathUseXport. A missing file or a read
        /// error gives "False", and an empty file gives null.
        /// </summary>
        private static string GetIsXportFromReg()
        {
            var preview = XportSetter.PathUseXport;
            if (File.Exists(preview) == false)
            {
                return false.ToString();
            }
            
            try
            {
                using (var file = new StreamReader(preview))
                {
                    var readLine = file.ReadLine();
                    var contains = readLine;
                    return contains;
                }
            }
            catch (Exception)
            {
                return false.ToString();
            }
        }

        /// <summary>
        /// param lists catalogue feeds as name=flag pairs separated by semicolons; for example,
        /// News=True;Weather=False; creates xportconfig-News.xml only. The catalogue is downloaded
        /// and deserialized first, and if that fails no file is touched. Otherwise every
        /// xportconfig-*.xml is deleted and one file is written for each picked name found in the
        /// catalogue, matched case-insensitively.
        /// </summary>
        public void SaveXportCatalogConfig(string param)
        {
            // the current catalog
            var pickedCatalog = param.Split(';').ToList();

            var service = XportFeedLoader.LoadCatalog(XportCatalog());
            if(service == null)
            {
                return;
            }

            // delete all xport feed settings
            XportSetter.ClearAllConfigFiles(true, GetRegSetting(RegDataSrcDir));

            // for each one
            foreach (var name in pickedCatalog)
            {
                if (name != string.Empty) // last item blank
                {
                    // Without =, First and Last are the same text, so a bare News is skipped; only
                    // a flag ending in True, case-sensitive, picks the feed.
                    var f = name.Split('=').ToList();
                    var nameofitem = f.First();
                    var thenbool = f.Last();
                
                    var serverfeed = GetFeedFromCatalog(nameofitem, service);

                    if (serverfeed == null || thenbool.EndsWith(true.ToString()) == false)
                    {
                        //false = not picked
                        continue; 
                    }
                    CreateXportFile(nameofitem, serverfeed);
                }
            }
        }

        public void ClearAllXportFiles(string param)
        {
            XportSetter.ClearAllConfigFiles(true, GetRegSetting(RegDataSrcDir));
        }

        private Feed GetFeedFromCatalog(string name, Feeds catalog)
        {

            return catalog.DataFeeds.FirstOrDefault(feed => string.Compare(feed.Name, name, StringComparison.InvariantCultureIgnoreCase) == 0);
        }

        /// <summary>
        /// Writes &lt;feedconfig xport="true"
        /// server="addr"&gt;&lt;feed&gt;&lt;name/&gt;&lt;xporturl&gt;addr/api/feeds/getfeeds/&lt;/xporturl&gt;&lt;identifier/&gt;&lt;/feed&gt;&lt;/feedconfig&gt;
        /// from the catalogue feed's Name and Identifier. addr is the server address, read from the
        /// registry at each use.
        /// </summary>
        private void CreateXportFile(string name, Feed serverfeed)
        {
            var xportXmlFile = GetXportFeedFile(name);

            // only write the file if we need to.
            if (File.Exists(xportXmlFile))
            {
                return;
            }

            // otherwise write the file.
            var doc = new System.Xml.XmlDocument();

            var profileRoot = doc.CreateElement("feedconfig");
            doc.AppendChild(profileRoot);

            var profileLanguageNode = doc.CreateElement("feed");
            profileRoot.AppendChild(profileLanguageNode);

            var xportAttribute = doc.CreateAttribute("xport");
            xportAttribute.Value = "true";
            profileRoot.Attributes.Append(xportAttribute);

            xportAttribute = doc.CreateAttribute("server");
            xportAttribute.Value = XportServerAddress;
            profileRoot.Attributes.Append(xportAttribute);

            var newNode = doc.CreateElement("name");
            newNode.InnerText = serverfeed.Name;
            profileLanguageNode.AppendChild(newNode);

            newNode = doc.CreateElement("xporturl");
            newNode.InnerText = XportServerAddress + "/api/feeds/getfeeds/";
            profileLanguageNode.AppendChild(newNode);

            newNode = doc.CreateElement("identifier");
            newNode.InnerText = serverfeed.Identifier;
            profileLanguageNode.AppendChild(newNode);

            doc.Save(xportXmlFile);
        }

        /// <summary>
        /// For example, News gives &lt;data source dir&gt;\xportconfig-News.xml; a name containing
        /// path separators throws ArgumentException from checkedName.
        /// </summary>
        private string GetXportFeedFile(string name)
        {
            var path = GetRegSetting(RegDataSrcDir);
            return path + "\\" + checkedName("xportconfig-" + name + FeedConfigFileExt);
        }

        /// <summary>
        /// Lists the feed names that have an xportconfig-*.xml file, each followed by a semicolon:
        /// xportconfig-News.xml and xportconfig-Weather.xml give "News;Weather;", and no matching
        /// files give an empty string. The last Remove drops the four characters of .xml.
        /// </summary>
        public string XportCatalogConfig()
        {
            var path = GetRegSetting(RegDataSrcDir);
            var files = FileSystem.GetFiles(path);
            return files.Select(file => Path.GetFileName(file)).
                Where(filename => filename.EndsWith(FeedConfigFileExt) && filename.StartsWith("xportconfig-")).
                Select(filename => filename.Remove(0, "xportconfig-".Length)).
                Select(filename => filename.Remove(filename.Length - 4, 4)).
                Aggregate(string.Empty, (current, filename) => current + filename + ";");
        }

        /// <summary>
        /// Returns empty when no server address is set; otherwise it returns whatever Download
        /// gives for the server's catalogue.xml, including its "Error" text on failure.
        /// </summary>
        public string XportCatalog()
        {
            if(string.IsNullOrEmpty(XportServerAddress))
            {
                return String.Empty;
            }
            var catalogUrl = XportServerAddress + @"/api/feeds/getfeeds/catalogue.xml";

            return Download(catalogUrl);
        }

        /// <summary>
        /// Fetches the body as text with a 5000 ms timeout. An empty URL or a null response stream
        /// gives an empty string, and any exception gives the literal "Error". The response is
        /// closed in finally even when reading throws.
        /// </summary>
        private string Download(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return string.Empty;
            }
            try
            {
                WebRequest myWebRequest = WebRequest.Create(url);
                myWebRequest.Timeout = 5000;
                WebResponse response = myWebRequest.GetResponse();
                try
                {
                    var stream = response.GetResponseStream();
                    if (stream != null)
                    {
                        var catalogXml = new StreamReader(stream).ReadToEnd();
                        return catalogXml;
                    }
                }
                finally
                {
                    response.Close();
                }
            }
            catch (Exception)
            {
                return "Error";
            }

            return String.Empty;
        }

        public string XportFeeds()
        {
            return "";
        }
    }
}
