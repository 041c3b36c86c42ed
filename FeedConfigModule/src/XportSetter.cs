/*
 * Static helpers behind the xport switch in FeedConfig. They write a text file whose single line
 * is True or False, remove generated feedconfig- or xportconfig- files from a directory, and
 * detect the machine type by querying the baseboard product through WMI. On a NUC, SetUseXport
 * writes nothing and IsDormouse is false. PathUseXport comes from the UseXportFile app setting,
 * with a fixed default path.
 */
using System;
using System.IO;
using System.Linq;
using System.Management;
using System.Text;
using Microsoft.Win32;

namespace FeedConfigModule
{
    // This is only here because we need to handle the swap out 
    // between BabelMaster and the Xport service 
    // i.e. instance in dormouse in xmlconverter tests.
    static public class XportSetter
    {
        /// <summary>
        /// Evaluated once, when the class is first used, so a later change to the setting is not
        /// picked up by this process.
        /// </summary>
        public static readonly string PathUseXport = new ConfigModuleUtilsLibrary.ConfigurationManagerService().AppSettings["UseXportFile"] ?? @"C:\Resources\UseXport.config";
        public const string RegDataSrcDir = @"\SOFTWARE\Inspiration Matters\NordaVo\Babel\Default\Paths\DataSourceDir";
        public const string RegXportAddress = @"\SOFTWARE\Inspiration Matters\NordaVo\Babel\Default\WebServices\XportServer";
        private const string Player_NUC_MotherBoard = "D33217GKE";

        static public void SetUseXport(bool use)
        {
            //Can never use reel on a NUC.
            if (IsNUC())
            {
                return;
            }

            StreamWriter file = null;

            // Writes True or False in code page 1252; both words are ASCII, so the UTF-8 to 1252
            // conversion below leaves the text unchanged. Write errors propagate to the caller,
            // and only the close is guaranteed.
            Encoding shifted = Encoding.GetEncoding(1252);
            try
            {
                // append is false, so the file is overwritten and holds just the one line.
                file = new StreamWriter(PathUseXport, false, shifted);

                //Create the translated bytes from utf8 
                byte[] translatedBytes = Encoding.Convert(Encoding.UTF8, shifted, Encoding.UTF8.GetBytes(use.ToString())); //Default 1 byte

                file.WriteLine(shifted.GetString(translatedBytes));
            }
            finally
            {
                if (file != null)
                {
                    file.Close();
                }
            }
        } // SetUseXport

        /// <summary>
        /// xport true deletes xportconfig-*.xml and false deletes feedconfig-*.xml, only directly
        /// in path; a file that can't be deleted is skipped and the loop goes on.
        /// </summary>
        static public void ClearAllConfigFiles(bool xport, string path)
        {
            // An empty or missing path makes Directory.GetFiles throw, and that is not caught
            // here.
            var files = Directory.GetFiles(path);
            var feed = "xport";
            if (xport == false)
            {
                feed = "feed";
            }

            // .xml and startswith feedconfig or xportconfig
            foreach (var file in files)
			{
                var filename = Path.GetFileName(file);
                if (filename != null &&
                    filename.EndsWith(".xml") &&
                    filename.StartsWith(feed + "config-"))
                {
                    try
                    {
                        File.Delete(path + "\\" + filename);
                    }
                    catch (Exception)
                    {
                        // failed to delete the file (oh well)
                    }
                }
            }
        }

        /// <summary>
        /// Defined purely as not a NUC, so a failed WMI query also counts as Dormouse.
        /// </summary>
        static public bool IsDormouse()
        {
            return IsNUC() == false;
        }

        /// <summary>
        /// Keeps the Product of the last baseboard returned and compares it exactly with
        /// Player_NUC_MotherBoard; any WMI error, or a null Product, counts as not a NUC.
        /// </summary>
        static public bool IsNUC()
        {
            var motherboard = string.Empty;
            try
            {
                var query = new ManagementObjectSearcher("SELECT Product FROM Win32_BaseBoard");

                ManagementObjectCollection information = query.Get();

                foreach (ManagementObject obj in information)
                {
                    motherboard = obj.GetPropertyValue("Product").ToString();
                }
                return motherboard == Player_NUC_MotherBoard;
            }
            catch (Exception)
            {
                return false;
            }
        }

    }
}
