// Stand-in for the signage player's local HTTP API (the player itself is not part of this suite).
// It serves the endpoints the configuration modules and the health monitoring service call on the
// player URL and keeps what is set: public variables, the diagnostics overlay (diagnostics with no action
// answers its state) and the last alert (alert.html with no query answers it).
// Usage: mono PlayerStub.exe [prefix], default prefix http://127.0.0.1:25050/
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace PlayerStub
{
    public static class Program
    {
        static readonly Dictionary<string, string> variables = new Dictionary<string, string>();
        static bool overlay;
        static string alert = string.Empty;

        public static void Main(string[] args)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(args.Length > 0 ? args[0] : "http://127.0.0.1:25050/");
            listener.Start();
            Console.WriteLine("Player stand-in listening on " + listener.Prefixes.First());
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Answer(context);
                }
                catch (Exception ex)
                {
                    context.Response.StatusCode = 500;
                    Write(context, "text/plain", Encoding.UTF8.GetBytes(ex.Message));
                }
            }
        }

        static void Answer(HttpListenerContext context)
        {
            var query = context.Request.QueryString;
            string page = context.Request.Url.AbsolutePath.TrimStart('/').ToLowerInvariant();
            lock (variables)
            {
                switch (page)
                {
                    case "diagnostics":
                        if (query["action"] != null)
                        {
                            overlay = query["action"] == "show";
                        }
                        Text(context, overlay ? "show" : "hide");
                        break;
                    case "screenshot.jpg":
                        Write(context, "image/jpeg", Screenshot());
                        break;
                    case "timesyncstatus.xml":
                        Xml(context, new XElement("timesyncstatus", new XAttribute("time", DateTime.Now.ToString("s"))));
                        break;
                    case "publicvariables.xml":
                        Xml(context, new XElement("publicvariables",
                            variables.Select(v => new XElement("variable", new XAttribute("name", v.Key), v.Value))));
                        break;
                    case "setpublicvariable.html":
                        foreach (string name in query.AllKeys.Where(k => k != null))
                        {
                            variables[name] = query[name];
                        }
                        Text(context, "Public Variable Set");
                        break;
                    case "getpublicvariable.xml":
                        string value;
                        variables.TryGetValue(query["varname"] ?? string.Empty, out value);
                        Xml(context, new XElement("variable", new XAttribute("name", query["varname"] ?? string.Empty), value ?? string.Empty));
                        break;
                    case "deletepublicvariable.html":
                        variables.Remove(query["varname"] ?? string.Empty);
                        Text(context, "OK");
                        break;
                    case "alert.html":
                        if (context.Request.Url.Query.Length > 1)
                        {
                            alert = Uri.UnescapeDataString(context.Request.Url.Query.TrimStart('?'));
                        }
                        Text(context, alert);
                        break;
                    default:
                        context.Response.StatusCode = 404;
                        Text(context, "Not found");
                        break;
                }
            }
        }

        /// <summary>
        /// The screen as the player would show it: the overlay state, the last alert and the public variables.
        /// </summary>
        static byte[] Screenshot()
        {
            using (var bitmap = new Bitmap(320, 180))
            using (var graphics = Graphics.FromImage(bitmap))
            using (var font = new Font(FontFamily.GenericSansSerif, 10))
            using (var stream = new MemoryStream())
            {
                graphics.Clear(Color.Black);
                string screen = "overlay " + (overlay ? "on" : "off") + "\nalert " + alert + "\n"
                    + string.Join("\n", variables.Select(v => v.Key + " = " + v.Value));
                graphics.DrawString(screen, font, Brushes.White, 4, 4);
                bitmap.Save(stream, ImageFormat.Jpeg);
                return stream.ToArray();
            }
        }

        static void Text(HttpListenerContext context, string text)
        {
            Write(context, "text/html", Encoding.UTF8.GetBytes(text));
        }

        static void Xml(HttpListenerContext context, XElement element)
        {
            Write(context, "text/xml", Encoding.UTF8.GetBytes(element.ToString()));
        }

        static void Write(HttpListenerContext context, string type, byte[] body)
        {
            context.Response.ContentType = type;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}
