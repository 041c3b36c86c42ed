/*
 * Exposes time-sync settings kept in one registry branch as read/write properties and fetches a
 * status document over HTTP. Unity fills the three [Dependency] properties, and every member goes
 * through them, so they must be set before any property or GetStatus is used. Setting Enabled to
 * true also seeds the cycle settings.
 */
using System;
using System.Text;
using ConfigModuleUtilsLibrary;
using ConfigModuleUtilsLibrary.Registry;
using Unity;
using Microsoft.Win32;

namespace TimesyncConfigModuleLibrary
{
    public class TimesyncConfigModule
    {
        /// <summary>
        /// The trailing backslash lets the value names below be appended directly; the Enabled flag
        /// lives under a separate Options key instead.
        /// </summary>
        private const string RootPath = @"\SOFTWARE\Inspiration Matters\NordaVo\Player\Default\TimeSync\";
        internal const string EnabledPath = @"\SOFTWARE\Inspiration Matters\NordaVo\Player\Default\Options\Timesync";
        internal const string IDPath = RootPath + @"ID";
        internal const string IDFilterPath = RootPath + @"IDFilter";
        internal const string LocationPath = RootPath + @"Location";
        internal const string LocationFilterPath = RootPath + @"LocationFilter";
        internal const string CommunicationCycleIntervalPath = RootPath + @"CommunicationCycleInterval";
        internal const string MaximumMissedCyclesPath = RootPath + @"MaximumMissedCycles";

        /// <summary>
        /// Every read and write in this class targets HKEY_LOCAL_MACHINE.
        /// </summary>
        internal const RegistryHive Hive = RegistryHive.LocalMachine;

        [Dependency]
        public IHttpService HttpService { get; set; }

        [Dependency]
        public IPlayerLiveMonitor PlayerLiveMonitor { get; set; }

        [Dependency]
        public RegistryParseDecorator Registry { get; set; }

        public bool Enabled
        {
            get { return Registry.ReadBooleanValue(Hive, EnabledPath, false); }
            set { 
                Registry.WriteBooleanValue(Hive, EnabledPath, value);
                // Each enable rewrites the interval as 2 and missed cycles as 3, replacing earlier
                // values; disabling leaves both untouched.
                if(value)
                {
                    Registry.WriteIntegerValue(Hive, CommunicationCycleIntervalPath, 2);
                    Registry.WriteIntegerValue(Hive, MaximumMissedCyclesPath, 3);
                }
            }
        }
        public string ID
        {
            // The string properties fall back to an empty string when the reader returns its
            // default.
            get { return Registry.ReadStringValue(Hive, IDPath, ""); }
            set { Registry.WriteStringValue(Hive, IDPath, value); }
        }
        public string IDFilter
        {
            get { return Registry.ReadStringValue(Hive, IDFilterPath, ""); }
            set { Registry.WriteStringValue(Hive, IDFilterPath, value); }
        }
        public string Location
        {
            get { return Registry.ReadStringValue(Hive, LocationPath, ""); }
            set { Registry.WriteStringValue(Hive, LocationPath, value); }
        }
        public string LocationFilter
        {
            get { return Registry.ReadStringValue(Hive, LocationFilterPath, ""); }
            set { Registry.WriteStringValue(Hive, LocationFilterPath, value); }
        }

        public string GetStatus(string args)
        {
            // The tick count makes every request URL distinct so caches are bypassed; BaseUrl is
            // joined without a separator, so it must end with a slash.
            var serverAddress = string.Format("{0}timesyncstatus.xml?nocache={1}", PlayerLiveMonitor.BaseUrl, DateTime.Now.Ticks);
            try
            {
                // The Uri is built inside the try, so a malformed address also yields the fallback
                // message; the response bytes are decoded as UTF-8.
                var data = HttpService.RetrieveUri(new Uri(serverAddress));
                return Encoding.UTF8.GetString(data);
            }
            catch (Exception)
            {
                return "Players Unavailable.";
            }
        }
    }
}
