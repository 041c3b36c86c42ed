/*
 * Finds a named log file in a directory read from the registry and returns its contents
 * gzip-compressed. GetLogs first parses the input with GetLogName, which also sets the appName
 * field used to build the registry key path. It then joins that directory with the bare file name
 * and compresses the file in memory. A missing file, or one that fails to read, gives an empty
 * array.
 */
using Unity;
using Microsoft.Win32;
using System;
using ConfigModuleUtilsLibrary.Registry;
using System.IO;
using System.IO.Compression;

namespace LogRetriever
{
    public class LogRetrieverModule
    {
        private string appName;

        [Dependency]
        public RegistryParseDecorator Registry { set; get; }

        public byte[] GetLogs(String sInput, int tag) 
        {
            // This must run first, because it sets appName, which the next line puts into the key
            // path.
            string logName=GetLogName(sInput);
            string registryPath = @"\SOFTWARE\Inspiration Matters\NordaVo\" + appName + @"\Default\Paths\Logs";
           
            string logPath = Registry.ReadStringValue(RegistryHive.LocalMachine, registryPath, @"C:\Data\Logs");

            // GetFileName drops any directory part of the parsed name, so only the registry
            // directory decides the folder.
            logName=logPath + @"\" + Path.GetFileName(logName);

            byte[] compressedBytes = null;
            CompressFileToByteArray(logName, ref compressedBytes);
            return compressedBytes;
        }

        private void CompressFileToByteArray(string logName, ref byte[] compressedBytes)
        {
            if (!File.Exists(logName))
            {
                compressedBytes = new byte[0];
                return;
            }
             // Compress file contents.
            byte[] currentLogBytes = FileToByteArray(logName);
            // FileToByteArray returns null when opening or reading throws.
            if (currentLogBytes == null)
            {
                compressedBytes = new byte[0];
                return;
            }
            using (MemoryStream compressedStream = new MemoryStream())
            {
                using (GZipStream zipStream = new GZipStream(compressedStream, CompressionMode.Compress))
                {
                    zipStream.Write(currentLogBytes, 0, currentLogBytes.Length);  
                }

                // This is read after the GZipStream is disposed, so the compressed data it was
                // still holding has been written to the memory stream by then.
                compressedBytes = compressedStream.ToArray();  

            }  
        }

        public byte[] FileToByteArray(string logfileName)
        {
            byte[] buff = null;
            try
            {
                FileStream fs = new FileStream(logfileName,  FileMode.Open, FileAccess.Read);
                BinaryReader br = new BinaryReader(fs);
                long numBytes = new FileInfo(logfileName).Length;
                buff = br.ReadBytes((int)numBytes);
                fs.Close();
                fs.Dispose();
                br.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception in FileToByteArray: {0}",e);
            }
            return buff;
        }

        private string GetLogName(string sInput)
        {
            const string tagSeperator = ",";
            string[] nameTag = sInput.Split(tagSeperator.ToCharArray());
            string logName;

            // Input "App-Default-Main.xml" has no comma: it is used whole as the log name, and
            // appName becomes "App". Input "App,Main,<date>" gives "App-Default-Main-<date as
            // yyyy-MM-dd>.xml", with appName "App".
            if (nameTag.Length == 1)
            {
                 logName=nameTag[0];
                string[] splitString = sInput.Split('-');
                appName = splitString[0];
            }
            else
            {
                DateTime today = DateTime.Parse(nameTag[2]);
                logName = nameTag[0].ToString() + "-Default-" + nameTag[1].ToString() + "-" + today.ToString("yyyy-MM-dd") + ".xml";
                appName = nameTag[0];
            }
            return logName;
        }
    }
}
