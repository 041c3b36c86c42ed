/*
 * Builds update manifests for the files beneath the path given by Utils.AppPath and writes them
 * into an XML folder under that path's parent. GetFiles walks the tree breadth first. Files lying
 * directly in the root are dropped, and the rest are sorted. BuildRegXml lists each executable
 * that exports DllRegisterServer, while BuildFilesXml records each file's source, destination, UTC
 * time, size and CRC. Both ask GetDestination for the install folder, which comes from the
 * top-level subfolder name or, for individually copied files, from the temporary copy manifest
 * that BuildFilesXml deletes at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Updater.Utilities;
using Updater.Win32;

namespace Updater.FilesXmlBuilder
{
    /// <summary>
    /// Fixed folder and file names used by the updater. Any path containing IndividualFileCopy
    /// takes its destination from the IndividualFileCopyTempXml manifest inside that folder instead
    /// of from the folder rules.
    /// </summary>
    public class UpdaterInternalFolders
    {
        public static string Files { get { return "Files"; } }
        public static string Xml { get { return "Xml"; } }
        public static string Library { get { return "Library"; } }
        public static string Scripts { get { return "Scripts"; } }
        public static string IndividualFileCopy { get { return "@FileCopy"; } }
        public static string IndividualFileCopyTempXml { get { return "tempFileCopyManifest.xml"; } }

    }

    public class FilesXmlBuilder
    {
        public void Run()
        {
            // The register lists come first: they read the temporary copy manifest, which the
            // files manifest deletes.
            BuildRegXml();
            BuildFilesXml();
        }

        private static void BuildFilesXml()
        {
            var appPath = Utils.AppPath();

            var appDir = Directory.GetParent(appPath);
            var outPath = Path.Combine(appDir.FullName, "XML\\" + "FilePatches.xml");

            // Only files inside subfolders are kept, using an exact string comparison, so the
            // directory names must have the same form as appPath. Sorting fixes the order of the
            // Patch elements.
            var files = GetFiles(appPath).Where(f => Path.GetDirectoryName(f) != appPath).OrderBy(f => f);

            var patches = new XElement("Patches");
            XDocument doc = new XDocument(new XDeclaration("1.0", "utf-8", "yes"), patches);
            string fileName = string.Empty;
            foreach (var file in files)
            {
                // The temporary copy manifest is left out of the patch list and remembered for
                // deletion. If several are found, only the last one in sort order is remembered.
                if (!file.Contains(UpdaterInternalFolders.IndividualFileCopyTempXml))
                {
                    FileInfo fileInfo = new FileInfo(file);

                    var patch = new XElement("Patch",
                        new XAttribute("Source", fileInfo.FullName),
                        new XAttribute("Destination", GetDestination(appPath, fileInfo.FullName).Replace('/', '\\')),
                         new XAttribute("UTCDateTime", fileInfo.LastWriteTimeUtc.ToString("u")),
                        new XAttribute("Size", fileInfo.Length.ToString()),
                    new XAttribute("CRCChecksum", Utils.GetCrcChecksum(File.ReadAllBytes(fileInfo.FullName)).ToString("X").PadLeft(8, '0'))
                        );
                    patches.Add(patch);
                }
                else
                {
                    fileName = file;
                }
            }

            doc.Save(outPath);

            // The manifest is deleted only after the save, and any failure to delete is ignored.
            try
            {
                if (!string.IsNullOrEmpty(fileName))
                    File.Delete(fileName);
            }
            catch
            { }
        }

        /// <summary>
        /// Each dequeued folder queues its subfolders and then yields its own files, so results
        /// arrive level by level. A folder that cannot be listed is reported on standard error and
        /// skipped. Being an iterator, it does no work until enumerated.
        /// </summary>
        private static IEnumerable<string> GetFiles(string path)
        {
            Queue<string> queue = new Queue<string>();
            queue.Enqueue(path);
            while (queue.Count > 0)
            {
                path = queue.Dequeue();
                try
                {
                    foreach (string subDir in Directory.GetDirectories(path, "*.*", SearchOption.TopDirectoryOnly))
                    {
                        queue.Enqueue(subDir);
                    }
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
                string[] files = null;
                try
                {
                    files = Directory.GetFiles(path, "*.*", SearchOption.TopDirectoryOnly);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
                if (files != null)
                {
                    for (int i = 0; i < files.Length; i++)
                    {
                        yield return files[i];
                    }
                }
            }
        }

        private static void BuildRegXml()
        {
            var appPath = Utils.AppPath();

            var appDir = Directory.GetParent(appPath);
            var outPath = Path.Combine(appDir.FullName, "XML\\" + "RegisterDLLPatches.xml");
            var outPath1 = Path.Combine(appDir.FullName, "XML\\" + "UnRegisterDLLPatches.xml");

            var files = GetFiles(appPath).Where(f => Path.GetDirectoryName(f) != appPath).OrderBy(f => f);

            var patches = new XElement("Patches");
            XDocument doc = new XDocument(new XDeclaration("1.0", "utf-8", "yes"), patches);
            foreach (var file in files)
            {
                FileInfo fileInfo = new FileInfo(file);
                // An exception on one file, such as a failed load, is swallowed so the scan moves
                // on to the next file.
                try
                {
                    //if only executables //
                    if (Utils.IsExecutable(fileInfo.FullName))
                    {
                        // DONT_RESOLVE_DLL_REFERENCES maps the module without running its entry
                        // point or loading its dependencies, which is enough to look up an export.
                        var dllHandle = Win32Api.LoadLibraryEx(fileInfo.FullName, IntPtr.Zero, LoadLibraryFlags.DONT_RESOLVE_DLL_REFERENCES);
                        if (dllHandle != IntPtr.Zero)
                        {
                            var dllEntry = Win32Api.GetProcAddress(dllHandle, "DllRegisterServer");
                            if (dllEntry != IntPtr.Zero)
                            {

                                // Unlike FilePatches.xml, FileName holds the full target path: the
                                // destination folder plus the file name.
                                var patch = new XElement("Patch",
                                    new XAttribute("FileName", Path.Combine(GetDestination(appPath, fileInfo.FullName), fileInfo.Name).Replace('/', '\\')));
                                patches.Add(patch);
                            }
                            // The module is freed after probing, whether or not the export was
                            // found.
                            Win32Api.FreeLibrary(dllHandle);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            // The same list is saved as both the register and the unregister manifest, so the two
            // always hold the same entries.
            doc.Save(outPath);
            doc.Save(outPath1);
        }

        /// <summary>
        /// Returns empty when the manifest is missing or no entry matches. Otherwise the first
        /// element whose Source occurs anywhere in the reduced path wins, so a short Source can
        /// match more than one file.
        /// </summary>
        private static string GetIndividualFilePath(string fullName, string appPath)
        {
            XmlDocument doc = new XmlDocument();
            string fullPath = Path.Combine(appPath, UpdaterInternalFolders.IndividualFileCopy);
            fullPath = Path.Combine(fullPath, UpdaterInternalFolders.IndividualFileCopyTempXml);
            if (!File.Exists(fullPath))
            {
                //essentially no folder copies exist, return blank //
                return string.Empty;
            }

            doc.Load(fullPath);

            // With appPath C:\App, the path C:\App\@FileCopy\x\a.dll reduces to \\x\a.dll with a
            // doubled separator. Because matching uses Contains, a Source of x\a.dll still
            // matches.
            fullName = fullName.Replace(appPath, string.Empty).Replace('/', '\\');
            fullName = fullName.Replace(UpdaterInternalFolders.IndividualFileCopy, string.Empty);

            foreach (var item in doc.DocumentElement.ChildNodes)
            {
                var docItem = item as XmlElement;
                var sourceAttr = docItem.Attributes.GetNamedItem("Source");
                if (fullName.Contains(sourceAttr.Value))
                {
                    return docItem.Attributes.GetNamedItem("Destination").Value;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Maps a file to the folder it installs into, judged by its path relative to appPath.
        /// Listed top-level folders map to fixed folders, and health monitoring and web config
        /// paths keep their relative folders under a shared base. Everything else goes to
        /// base\topfolder\Default.
        /// </summary>
        public static string GetDestination(string appPath, string fullName)
        {
            if (fullName.Contains(UpdaterInternalFolders.IndividualFileCopy))
            {
                return GetIndividualFilePath(fullName, appPath);
            }
            fullName = fullName.Replace(appPath, string.Empty).Replace('/', '\\');
            // RemoveEmptyEntries drops the empty piece before the leading backslash, so splits[0]
            // is the top-level folder. The switch and the default rule ignore any deeper folders.
            var splits = fullName.Split(new string[] { "\\" }, StringSplitOptions.RemoveEmptyEntries);

            switch (splits[0])
            {
                case "FlexData2-Syndic":
                    {
                        return @"C:\Program Files\CALLABEX\NordaVo\FlexData\FlexData2-Syndic";
                    }
                case "Elecard":
                    {
                        return @"C:\Program Files\Common Files\Elecard";
                    }
                case "Elecard MPEG-2":
                    {
                        return @"C:\Program Files\Common Files\Elecard MPEG-2";
                    }
                case "Vision2":
                    {
                        return @"C:\Program Files\Common Files\Vision2";
                    }
                case "LocalLiveMedia":
                    {
                        return @"C:\Program Files\Contoso Media\NordaVo\LocalLiveMedia";
                    }
                case "Elecard AVC Decoder Pack G4":
                    {
                        return @"C:\Program Files\Elecard\Elecard AVC Decoder Pack G4";
                    }
            }

            //hack for health monitoring server
            var destPath = string.Empty;
            if (fullName.Contains("HealthMonitoringServer") || fullName.Contains("Health Monitoring Server"))
            {
                // For \HealthMonitoringServer\bin\a.dll, Substring(1) drops the leading backslash
                // and GetDirectoryName gives HealthMonitoringServer\bin, which is appended to the
                // base.
                destPath = Path.Combine(@"C:\Program Files\CALLABEX\NordaVo", Path.GetDirectoryName(fullName.Substring(1)));
                return destPath;
            }

            //another hack for webconfig //
            if (fullName.Contains("WebConfig") || fullName.Contains("Web Config"))
            {
                // WebConfig\site\a.config ends up in Web Configuration\site under the base. Paths
                // under a folder already named Web Config are kept as they are.
                fullName = fullName.Replace(@"WebConfig\", @"Web Configuration\");
                destPath = Path.Combine(@"C:\Program Files\CALLABEX\NordaVo", Path.GetDirectoryName(fullName.Substring(1)));
                return destPath;
            }

            destPath = @"C:\Program files\Contoso Media\NordaVo";
            destPath = Path.Combine(destPath, splits[0]);

            // Every other top-level folder installs into its own Default subfolder, for example
            // X\a.dll goes to ...\NordaVo\X\Default.
            destPath = Path.Combine(destPath, "Default");

            // The check is case-insensitive and looks anywhere in the path, so
            // \Tools\x\CaretakerTests\a.dll ends in ...\Tools\Default\CaretakerTests.
            if (fullName.ToLower().Contains("caretakertests"))
            {
                destPath = Path.Combine(destPath, "CaretakerTests");
            }

            return destPath;
        }
    }
}
