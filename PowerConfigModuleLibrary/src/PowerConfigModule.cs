/*
 * Exposes the auto-reboot settings stored under HKLM as properties that read or write the registry
 * on every access, and forwards restart requests to the power service. Both dependencies are set
 * by Unity property injection, so the properties and Restart work only after the container has
 * built the object.
 */
using ConfigModuleUtilsLibrary;
using ConfigModuleUtilsLibrary.Logging;
using ConfigModuleUtilsLibrary.Registry;
using Unity;
using Microsoft.Win32;
using SharedTypes;
using System;
using PowerConfigService = PowerConfigModuleLibrary.PowerConfigService;

namespace PowerConfigModuleLibrary
{
    public class PowerConfigModule
    {
        [Dependency]
        public RegistryParseDecorator Registry { get; set; }

        [Dependency]
        public IPowerConfigService PowerService { get; set; }

        private static class Paths
        {
            private const String Autoreboot = @"\SOFTWARE\Inspiration Matters\NordaVo\Launcher\Default\Options\Autoreboot\";

            internal const string Days = @"\SOFTWARE\Inspiration Matters\NordaVo\Launcher\Default\Options\Autoreboot\Days";
            internal const string Enabled = @"\SOFTWARE\Inspiration Matters\NordaVo\Launcher\Default\Options\Autoreboot\Enabled";
            internal const string Time = @"\SOFTWARE\Inspiration Matters\NordaVo\Launcher\Default\Options\Autoreboot\Time";
        }

        #region Properties

        /// <summary>
        /// reboot days SU,MO,TU,WE,TH,FR,SA
        /// default: empty
        /// </summary>
        public string Days
        {
            // Returns an empty string when the value is absent.
            get { return Registry.ReadStringValue(RegistryHive.LocalMachine, Paths.Days, String.Empty); }
            set { Registry.WriteStringValue(RegistryHive.LocalMachine, Paths.Days, value); }
        }

        /// <summary>
        /// enable daily reset at appolinted time (yes = 1, no = 0)
        /// default = 0
        /// </summary>
        public bool Enabled
        {
            // Returns false when the value is missing.
            get { return Registry.ReadBooleanValue(RegistryHive.LocalMachine, Paths.Enabled, false); }
            set { Registry.WriteBooleanValue(RegistryHive.LocalMachine, Paths.Enabled, value); }
        }

        /// <summary>
        /// time for daily reset in hh:mm 24h format
        /// default = 00:00
        /// </summary>
        public string Time
        {
            get { return Registry.ReadStringValue(RegistryHive.LocalMachine, Paths.Time, "00:00"); }
            set 
            {
                // Only the last space-separated token is parsed, e.g. "at 9:05" yields "9:05",
                // which is stored as "09:05". A token that DateTime.Parse cannot read throws
                // FormatException, and nothing is written.
                string[] tempArray = value.Split(' ');
                // Input with no space, such as a bare "14:05", is taken as the whole token.
                if (tempArray.Length > 0)
                {
                    string desired = tempArray[tempArray.Length - 1];
                    DateTime time = DateTime.Parse(desired);
                    string temp = time.ToString("HH:mm");
                    Registry.WriteStringValue(RegistryHive.LocalMachine, Paths.Time, temp);
                }
            }
        }

        #endregion Properties

        public void Restart(String options)
        {
            if (ConfigModuleUtilsLibrary.Config.WebConfig.UseRebootLogging)
            {
                ServerLog.Log("Reboot", "5 of 6 - Reboot Request", "PowerConfigModule");
            }
            
            // The string must name a PowerOptions member exactly as declared, because this
            // Enum.Parse call is case-sensitive. An unknown name throws ArgumentException after
            // the optional log entry but before anything is stopped.
            PowerService.Restart((PowerOptions) Enum.Parse(typeof (PowerOptions), options));
        }
    }
}
