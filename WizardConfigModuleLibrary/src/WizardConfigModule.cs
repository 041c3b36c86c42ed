/*
 * Exposes wizard-related settings. These are the running assembly's build version, a package
 * version read once from an XML version-info file during construction, and flags passed straight
 * through from AppSettings and WebConfig. The ConfigurationManager and Registry properties are
 * filled by Unity property injection only after the constructor has run. UpdatePackageVersion
 * therefore does not use them and creates its own ConfigurationManagerService.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;

using ConfigModuleUtilsLibrary;
using ConfigModuleUtilsLibrary.Config;
using ConfigModuleUtilsLibrary.Registry;
using Unity;
using WebConfigConsole.Web;

namespace WizardConfigModuleLibrary
{
    public class WizardConfigModule
    {
        /// <summary>
        /// Stays empty if the version-info file, its root or its Base/Release elements are missing.
        /// </summary>
        private string packageVersion = string.Empty;

        public WizardConfigModule()
        {
            UpdatePackageVersion();
        }

        public string BuildVersion
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        [Dependency]
        public IConfigurationManager ConfigurationManager { get; set; }

        public bool HasWizardAlreadyRun
        {
            get
            {
                return AppSettings.HasWizardAlreadyRun;
            }

            set
            {
                AppSettings.HasWizardAlreadyRun = value;
            }
        }

        public string PackageVersion
        {
            get
            {
                return packageVersion;
            }
        }

        [Dependency]
        public RegistryParseDecorator Registry { get; set; }

        public string PlayerMachineName
        {
            get
            {
                return WebConfig.PlayerMachineName;
            }
        }

        public bool UseRebootLogging
        {
            get
            {
                return WebConfig.UseRebootLogging;
            }
        }

        /// <summary>
        /// Sets the flag to true whatever args holds, and always returns true; args is never read.
        /// </summary>
        public bool ResetWizardAlreadyRunFlag(string args)
        {
            AppSettings.HasWizardAlreadyRun = true;
            return true;
        }

        private void UpdatePackageVersion()
        {
            // Once any text has been appended, later calls do nothing.
            if (packageVersion == string.Empty)
            {
                XmlDocument xmlDoc = new XmlDocument();
                // The path comes from the VersionInfoFile app setting, with a fixed path used when
                // that key is absent.
                string versionInfoFile = new ConfigurationManagerService().AppSettings["VersionInfoFile"] ?? @"C:\CALLABEX.VersionInfo.xml";
                if (File.Exists(versionInfoFile) == true)
                {
                    // Malformed XML makes Load throw, and that exception escapes the constructor.
                    xmlDoc.Load(versionInfoFile);
                    XmlElement rootElm = xmlDoc.DocumentElement;

                    if (rootElm != null)
                    {
                        XmlNodeList baseElmList = rootElm.GetElementsByTagName("Base");

                        // Every Base element anywhere under the root is visited, and their pieces
                        // are concatenated in document order without a separator.
                        foreach (XmlNode baseElm in baseElmList)
                        {
                            foreach (XmlNode baseInfo in baseElm.ChildNodes)
                            {
                                if (baseInfo.Name == "Release")
                                {
                                    XmlNodeList infoList = baseInfo.ChildNodes;
                                    // Joins the inner text of each Release child with dots;
                                    // children 4, 2 and 1 give "4.2.1".
                                    for (int i = 0; i < infoList.Count; i++)
                                    {
                                        packageVersion += infoList[i].InnerText;
                                        if (i < infoList.Count - 1)
                                        {
                                            packageVersion += ".";
                                        }
                                    }
                                }
                                else if ((baseInfo.Name == "Patches") && (baseInfo.Attributes["AfterRelease"] != null) && (baseInfo.Attributes["AfterRelease"].Value == "true"))
                                {
                                    // After a Release of "4.2.1", a Patches element with
                                    // AfterRelease="true" yields "4.2.1+"; if Patches comes first,
                                    // the plus is placed first.
                                    packageVersion += "+";
                                }
                            }
                        }
                    }
                }
            } // if (packageVersion == string.Empty)
        } // private void UpdatePackageVersion()
    }
}
