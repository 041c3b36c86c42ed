/*
 * Wraps local file operations behind IFileSystem, with each method passing straight to the
 * matching System.IO call so callers can be handed another implementation.
 */
using System.Collections.Generic;
using System.IO;
using CALLABEX.IS.Janus;

namespace ConfigModuleUtilsLibrary
{
    public interface IFileSystem
    {
        IEnumerable<string> GetFiles(string directory);
        string ReadTextFile(string path);
        bool FileExists(string path);
        void WriteTextFile(string path, string contents);
        void DeleteFile(string path);
    }

    /// <summary>
    /// The local file system; GetFiles gives full paths.
    /// </summary>
    [RegisteredService(typeof(IFileSystem))]
    public class FileSystem : IFileSystem
    {
        public IEnumerable<string> GetFiles(string directory)
        {
            // Directory.GetFiles lists only the files directly in the folder, not those in
            // subfolders, and throws if the folder does not exist.
            return Directory.GetFiles(directory);
        }

        public string ReadTextFile(string path)
        {
            return File.ReadAllText(path);
        }

        public bool FileExists(string path)
        {
            return File.Exists(path);
        }

        public void WriteTextFile(string path, string contents)
        {
            // WriteAllText creates the file or replaces its whole contents.
            File.WriteAllText(path, contents);
        }

        public void DeleteFile(string path)
        {
            // File.Delete does nothing when the file is already absent.
            File.Delete(path);
        }
    }
}
