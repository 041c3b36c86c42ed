// Stand-in for the Xport server, which publishes data feeds to the players. It serves the feed files of a folder:
// /api/feeds/getfeeds/catalogue.xml lists them (an XPortCatalogue, one feed for each .xml file) and
// /api/feeds/getfeeds/<name>.xml gives one.
// Usage: mono XportServer.exe <feed folder> [prefix], default prefix http://127.0.0.1:25080/
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace XportServer
{
    public static class Program
    {
        const string Feeds = "/api/feeds/getfeeds/";

        public static void Main(string[] args)
        {
            string folder = args[0];
            string prefix = args.Length > 1 ? args[1] : "http://127.0.0.1:25080/";
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("Xport server stand-in serving " + folder + " on " + prefix);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string path = context.Request.Url.AbsolutePath;
                string name = path.StartsWith(Feeds) ? path.Substring(Feeds.Length) : string.Empty;
                string file = Path.Combine(folder, Path.GetFileName(name));
                byte[] body;
                if (name == "catalogue.xml")
                {
                    body = Encoding.UTF8.GetBytes(Catalogue(folder, prefix.TrimEnd('/')).ToString());
                }
                else if (name.Length > 0 && Path.GetFileName(name) == name && File.Exists(file))
                {
                    body = File.ReadAllBytes(file);
                }
                else
                {
                    context.Response.StatusCode = 404;
                    body = Encoding.UTF8.GetBytes("<Error>Not found</Error>");
                }
                context.Response.ContentType = "text/xml";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        static XElement Catalogue(string folder, string server)
        {
            return new XElement("XPortCatalogue", new XElement("Feeds",
                Directory.GetFiles(folder, "*.xml").OrderBy(f => f).Select(f => Path.GetFileNameWithoutExtension(f)).Select(name =>
                    new XElement("Feed",
                        new XElement("Type", "RSS"),
                        new XElement("Name", name),
                        new XElement("Identifier", name),
                        new XElement("Description", name + " feed"),
                        new XElement("Url", server + Feeds + name + ".xml"),
                        new XElement("PreviewUrl", server + Feeds + name + ".xml")))));
        }
    }
}
