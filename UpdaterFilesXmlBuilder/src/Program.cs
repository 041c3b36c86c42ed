/*
 * Starts the program by running a new FilesXmlBuilder; the command-line arguments are not used.
 */
using Updater.Utilities;

namespace Updater.FilesXmlBuilder
{
    class Program
    {
        public static void Main(string[] args)
        {
            new FilesXmlBuilder().Run();
        }
    }
}
