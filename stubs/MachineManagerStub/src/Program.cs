// Stand-in for the machine-manager program (the display "device driver") and its local HTTP server, which drives the
// serial port and the display. It keeps the serial settings and the active protocol that the Rs232Control module sets
// (configcommand.html?Key[=value], protocol.html?name) and answers them back; the display commands of the health
// monitoring service (command?...) are answered in Command().
// Usage: mono MachineManagerStub.exe [prefix], default prefix http://127.0.0.1:25002/
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace MachineManagerStub
{
    public static class Program
    {
        static readonly Dictionary<string, string> serial = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "BaudRate", "9600" }, { "ComPort", "1" }, { "DataBits", "8" }, { "FlowControlDTR", "Disable" },
            { "FlowControlRTS", "Disable" }, { "FlowControlXonXoff", "Disable" }, { "LogCommunication", "False" },
            { "Parity", "None" }, { "StopBits", "1" }, { "TimeOut", "1000" }
        };
        static string protocol = string.Empty;

        public static void Main(string[] args)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(args.Length > 0 ? args[0] : "http://127.0.0.1:25002/");
            listener.Start();
            Console.WriteLine("Machine manager stand-in listening");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string answer;
                lock (serial)
                {
                    answer = Answer(context.Request.Url.AbsolutePath.TrimStart('/').ToLowerInvariant(), Uri.UnescapeDataString(context.Request.Url.Query.TrimStart('?')));
                }
                if (answer == null)
                {
                    context.Response.StatusCode = 404;
                    answer = "Not found";
                }
                byte[] body = Encoding.UTF8.GetBytes(answer);
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        static string Answer(string page, string query)
        {
            string[] pair = query.Split(new[] { '=' }, 2);
            switch (page)
            {
                case "configcommand.html":
                    if (pair.Length == 2)
                    {
                        serial[pair[0]] = pair[1];
                    }
                    string value;
                    return serial.TryGetValue(pair[0], out value) ? value : null;
                case "protocol.html":
                    if (query.Length > 0)
                    {
                        protocol = query;
                    }
                    return protocol;
                case "command":
                    return Command(pair[0], pair.Length == 2 ? pair[1] : null);
                default:
                    return null;
            }
        }

        /// <summary>
        /// The display commands; none is served yet.
        /// </summary>
        static string Command(string name, string value)
        {
            return null;
        }
    }
}
