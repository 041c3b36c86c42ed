// Stand-ins for Silverlight's loading of assemblies from a downloaded application package (a XAP, which is a ZIP file):
// AssemblyPart loads an assembly from a stream, and PackageResources reads a file of the package, as Silverlight's
// Application.GetResourceStream(StreamResourceInfo, Uri) does.
namespace System.Windows
{
    using System.IO;
    using System.Reflection;

    public class AssemblyPart
    {
        public Assembly Load(Stream assemblyStream)
        {
            using (var memory = new MemoryStream())
            {
                assemblyStream.CopyTo(memory);
                return Assembly.Load(memory.ToArray());
            }
        }
    }
}

namespace System.Windows.Resources
{
    using System.IO;
    using System.IO.Compression;

    public static class PackageResources
    {
        /// <summary>
        /// The file of the package at the given relative address, or null when the package holds none.
        /// </summary>
        public static StreamResourceInfo GetResourceStream(StreamResourceInfo package, Uri part)
        {
            var zip = new ZipArchive(package.Stream, ZipArchiveMode.Read, true);
            var entry = zip.GetEntry(part.OriginalString.TrimStart('/'));
            if (entry == null)
            {
                return null;
            }
            var content = new MemoryStream();
            using (var stream = entry.Open())
            {
                stream.CopyTo(content);
            }
            content.Position = 0;
            return new StreamResourceInfo(content, null);
        }
    }
}
