using Updater.Utilities;

namespace Updater.FilesXmlBuilder
{
    class Program
    {
        public static void Main(string[] args)
        {
            // Files manifest is built first, then the register lists.
            new FilesXmlBuilder().Run();
        }
    }
}
