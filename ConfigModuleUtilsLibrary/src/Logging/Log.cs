using System;
using System.Configuration;
using System.IO;

namespace ConfigModuleUtilsLibrary.Logging
{
    /// <summary>
    /// Diagnostic log: one line a message, appended to the file named by the host's appSetting LogFile.
    /// </summary>
    public static class Log
    {
        public static void Send(string message)
        {
            Send(message, string.Empty);
        }

        public static void Send(string message, string detail)
        {
            Write(message + " " + detail);
        }

        public static void Send(Exception ex)
        {
            Send(ex.Message, ex.ToString());
        }

        internal static void Write(string line)
        {
            string file = ConfigurationManager.AppSettings["LogFile"];
            if (string.IsNullOrEmpty(file))
            {
                return;
            }
            lock (typeof(Log))
            {
                File.AppendAllText(file, DateTime.Now.ToString("s") + " " + line + Environment.NewLine);
            }
        }
    }

    /// <summary>
    /// The reboot trace that the web console and the WinConfig service write into the same log.
    /// </summary>
    public static class ServerLog
    {
        public static void Log(string type, string action, string source)
        {
            Logging.Log.Write(type + " " + action + " (" + source + ")");
        }
    }
}
