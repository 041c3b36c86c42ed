// Stand-in for the machine-manager program (the display "device driver") and its local HTTP server, which drives the
// serial port and the display. It keeps the serial settings that the Rs232Control module sets (configcommand.html?Key[=value]),
// writes the protocol it is given (protocol.html?name) to ActiveProtocol.Ini in the resources folder of the registry value
// ...\MachineManager\Default\Paths\Resources, and keeps the display state the health monitoring service sets and
// reads (command?...: power, input, volume, mute, alert, the display's description and inputs).
// Usage: mono MachineManagerStub.exe [prefix], default prefix http://127.0.0.1:25002/
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Microsoft.Win32;

namespace MachineManagerStub
{
    public static class Program
    {
        /// <summary>
        /// These serial settings, like the display state below, exist only in memory. Each start
        /// begins from these values, changes last until the process ends, and no serial port or
        /// display is driven, unlike the machine manager, which drives both.
        /// </summary>
        static readonly Dictionary<string, string> serial = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "BaudRate", "9600" }, { "ComPort", "1" }, { "DataBits", "8" }, { "FlowControlDTR", "Disable" },
            { "FlowControlRTS", "Disable" }, { "FlowControlXonXoff", "Disable" }, { "LogCommunication", "False" },
            { "Parity", "None" }, { "StopBits", "1" }, { "TimeOut", "1000" }
        };
        static readonly Dictionary<string, string> display = new Dictionary<string, string>
        {
            { "power", "ON" }, { "input", "HDMI1" }, { "volume", "50" }, { "mute", "OFF" }, { "alert", "false" }
        };
        static readonly DateTime installed = DateTime.Now.AddDays(-120);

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
                    using (var paths = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\DorlaVia\NordaVo\MachineManager\Default\Paths"))
                    {
                        File.WriteAllText(Path.Combine((string)paths.GetValue("Resources"), "ActiveProtocol.Ini"),
                            "[PROTOCOL]" + Environment.NewLine + "ID=" + query + Environment.NewLine);
                    }
                    return query;
                case "command":
                    return Command(pair[0], pair.Length == 2 ? pair[1] : null);
                default:
                    return null;
            }
        }

        /// <summary>
        /// The display commands of the health monitoring service (command?name[=value]); the state they set reads back.
        /// </summary>
        static string Command(string name, string value)
        {
            switch (name.ToLowerInvariant())
            {
                case "displayinfo":
                    return "<display><type>LCD</type><name>Lobby display</name><manufacturer>Generic</manufacturer><model>LCD 55</model>"
                        + "<serialNumber>SN0001</serialNumber><volume min=\"0\" max=\"100\" step=\"1\" /></display>";
                case "inputs":
                    return "SourceSelect.setInput-HDMI1;SourceSelect.setInput-HDMI2;SourceSelect.setInput-VGA";
                case "usage":
                    return ((int)(DateTime.Now - installed).TotalDays).ToString();
                case "poweron":
                case "poweroff":
                    display["power"] = name.Substring(5).ToUpperInvariant();
                    return "true";
                case "setvolumemuteon":
                case "setvolumemuteoff":
                    display["mute"] = name.Substring(13).ToUpperInvariant();
                    return "true";
                case "setinput":
                    display["input"] = value;
                    return "true";
                case "setvolume":
                    display["volume"] = value;
                    return "true";
                case "startalert":
                case "endalert":
                    display["alert"] = name.Equals("startalert", StringComparison.OrdinalIgnoreCase).ToString().ToLowerInvariant();
                    return "true";
                default:
                    string state;
                    return display.TryGetValue(name.ToLowerInvariant(), out state) ? state : null;
            }
        }
    }
}
