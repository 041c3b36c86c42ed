using System;
using System.Configuration;

namespace ConfigModuleUtilsLibrary.Config
{
    /// <summary>
    /// Settings shared by the web console and the WinConfig service, read from the host's appSettings.
    /// </summary>
    public static class WebConfig
    {
        public static bool UseRebootLogging
        {
            get { return string.Equals(ConfigurationManager.AppSettings["UseRebootLogging"], "true", StringComparison.OrdinalIgnoreCase); }
        }

        public static string PlayerMachineName
        {
            get { return Environment.MachineName; }
        }
    }
}
