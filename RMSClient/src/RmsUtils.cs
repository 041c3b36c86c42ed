/*
 * Static helpers that report this host's network identity and apply a date, time and time zone
 * received as an RmsDateTime to the Windows machine. IP address and gateway come from a WMI query
 * of IP-enabled adapters, while subnet mask and MAC address come from
 * System.Net.NetworkInformation. SetDateTime is the entry point for clock sync: it parses the
 * value, resolves the zone id through RmsTimeZones, builds a TimeZoneInformation from the zone's
 * registry data, calls SetTimeZoneInformation, then sets local time through SetLocalTime. The zone
 * is applied first because SetLocalTime reads the given time in the zone currently in effect.
 */
namespace RMSClient
{
	using System;
	using System.Net;
	using System.Net.NetworkInformation;
	using System.Runtime.InteropServices;
	using System.Xml.Serialization;
    using System.Linq;
    using System.Threading;
    using System.Security.Permissions;  
    using System.Management;
    using System.Reflection;
    using System.IO;
    using RMSClient.XMLStructs;

	public class RmsUtils
	{
		/// <summary>
		/// kernel32 entry points for changing the machine's zone and clock; the time setters return
		/// nonzero on success.
		/// </summary>
		[DllImport("kernel32", CharSet = CharSet.Auto)]
		extern static bool SetTimeZoneInformation([In] ref TimeZoneInformation timeZoneInformation);

		[DllImport("kernel32", CharSet=CharSet.Unicode,SetLastError=true)]
		internal static extern int SetLocalTime(
			ref SystemTime sysTime
		);

		[DllImport("kernel32", CharSet=CharSet.Unicode,SetLastError=true)]
		internal static extern int SetSystemTime(
			ref SystemTime sysTime
		);

		/// <summary>
		/// Field order mirrors the Win32 TIME_ZONE_INFORMATION layout; each name is a fixed
		/// 32-character buffer, so longer names are cut off when marshalled.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct TimeZoneInformation
		{
			public int Bias;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string StandardName;
			public SystemTime StandardDate;
			public int StandardBias;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string DaylightName;
			public SystemTime DaylightDate;
			public int DaylightBias;
		}

        /// <summary>
        /// Field order matches the binary TZI registry value (biases first, then the two dates),
        /// which differs from TimeZoneInformation; it is filled by GetRegistryTziData and copied
        /// field by field.
        /// </summary>
        public struct RegistryTzi
        {
            public int Bias;
            public int StandardBias;
            public int DaylightBias;
            public SystemTime StandardDate;
            public SystemTime DaylightDate;

        }

		/// <summary>
		/// Eight 16-bit fields in Win32 SYSTEMTIME order, used both inside the zone structs and for
		/// SetLocalTime.
		/// </summary>
		public struct SystemTime
		{
			public short year;
			public short month;
			public short dayOfWeek;
			public short day;
			public short hour;
			public short minute;
			public short second;
			public short milliseconds;
		}


		public class TimerObj 
		{
			public System.Threading.Timer TimerReference;
		}

        private static class Paths
        {
            /// <summary>
            /// Relative to HKLM; callers append the zone id and a value name such as TZI, Std or
            /// Dlt.
            /// </summary>
            internal const string TimeZones = @"\SOFTWARE\Microsoft\Windows NT\CurrentVersion\Time Zones\";
        } 

		/// <summary>
		/// Both strings are uppercased before the ordinal compare, so "abc" and "ABC" match; a null
		/// first argument throws.
		/// </summary>
		public static bool SameString(string first, string second)
        {
            return string.CompareOrdinal(first.ToUpper(), second.ToUpper()) == 0;
        }

	
		public static string HostName()
		{
			return Dns.GetHostName();
		}

		private static IPHostEntry GetHost()
		{
			return Dns.GetHostEntry(Dns.GetHostName());
		}

		public static string IpAddress()
		{
            var objMC = new ManagementObjectSearcher("SELECT * FROM Win32_NetworkAdapterConfiguration WHERE IPEnabled = 'TRUE'");
            var objMOC = objMC.Get();
            foreach (ManagementObject objMO in objMOC)
                foreach (string strIPAddress in (string[])objMO["IPAddress"])
                    if (strIPAddress.Length < 16)
                        return strIPAddress;
            return string.Empty;
		}

        private static NetworkInterface FirstNetworkInterface()
        {
            return NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
        }

		public static string Gateway()
		{
            // The ?? swaps in an empty array when an adapter reports no DefaultIPGateway, so that
            // adapter is skipped instead of throwing.
            var objMC = new ManagementObjectSearcher("SELECT * FROM Win32_NetworkAdapterConfiguration WHERE IPEnabled = 'TRUE'");
            var objMOC = objMC.Get();
            foreach (ManagementObject objMO in objMOC)
                foreach (string gateway in (string[])objMO["DefaultIPGateway"] ?? new string[0])
                    if (gateway.Length > 6) //0.0.0.0
                        return gateway;
            return string.Empty;

        }

		public static string SubnetMask()
		{
            // Searches every interface in the OS list for the adapter carrying the address
            // IpAddress picked.
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            foreach (var ip in ni.GetIPProperties().UnicastAddresses)
                if(ip.Address.ToString() == IpAddress())
                    return ip.IPv4Mask.ToString();
			// Empty when no interface carries the chosen address.
			return string.Empty;
		}

        /// <summary>
        /// PhysicalAddress.ToString yields bare hex digits, e.g. "001A2B3C4D5E". Each even index
        /// copies one pair and adds the delimiter unless it is the last pair, so ":" gives
        /// "00:1A:2B:3C:4D:5E". The interface used is the first non-loopback one in the OS list.
        /// </summary>
        public static string MacAddress(string delimeter)
        {
            string fullMacAddy = FirstNetworkInterface().GetPhysicalAddress().ToString();
            string macAddress = string.Empty;
            for (int i = 0; i < fullMacAddy.Length; i++)
            {
                if (i % 2 == 0)
                {
                    macAddress = macAddress + fullMacAddy[i];
                    macAddress = macAddress + fullMacAddy[i + 1];
                    if (i < fullMacAddy.Length - 2)
                    {
                        macAddress += delimeter;
                    }
                }
            }
            return macAddress;
        }

        /// <summary>
        /// Returns the folder holding the executing assembly, not the process working directory.
        /// </summary>
        public static string AssemblyPath()
        {
            var file = new FileInfo(Assembly.GetExecutingAssembly().Location);
            return file.DirectoryName;
        }

        public static void SetDateTime(RmsDateTime dateTimeObj, RmsLogger logger)
        {
            // An empty Value skips the whole sync; otherwise DateTime.Parse uses the current
            // culture and throws on text it cannot read.
            if (dateTimeObj.Value != string.Empty)
            {
                var dateTime = DateTime.Parse(dateTimeObj.Value);

                // The zone goes first so the local time set below is read in the new zone; an
                // empty result means the zone step failed.
                var resultZone = UpdateCurrentTimeZone(dateTimeObj.Timezone);
                if(string.IsNullOrEmpty(resultZone))
                {
                    logger.Log.Error("Timezone sync update failed. May be permission related.");
                }
                else
                {
                    logger.Log.Info("Timezone from RMS was: " + dateTimeObj.Timezone + ", and was set OK to: " + resultZone);
                }
               
                if(!SetDateTimeViaDateTime(dateTime ))
                {
                    logger.Log.Error("Date & Time sync update failed. May be permission related.");    
                }
                else
                {
                    logger.Log.Info("Date & Time from RMS was: " + dateTime.ToLongTimeString() + ", " + dateTime.ToShortDateString() + ", and was set OK.");
                }    
            }
        }

        [SecurityPermissionAttribute(SecurityAction.Demand, Flags = SecurityPermissionFlag.AllFlags)]
        private static bool SetDateTimeViaDateTime(DateTime dateTime)
        {
            DateTime.SpecifyKind(dateTime, DateTimeKind.Local);
            // dayOfWeek and milliseconds stay 0; SetLocalTime ignores the day of week.
            var sysTime = new SystemTime
            {
                year = (short)dateTime.Year,
                month = (short)dateTime.Month,
                day = (short)dateTime.Day,
                hour = (short)dateTime.Hour,
                minute = (short)dateTime.Minute,
                second = (short)dateTime.Second
            };

            try
            {
                // Time is set twice with a half-second pause and only the second result is
                // returned, so the clock is settled under the zone's daylight-saving offset. Any
                // exception reports false.
                SetLocalDateTime(sysTime);
                Thread.Sleep(500);
                return SetLocalDateTime(sysTime);

            }
            catch (Exception)
            {
                return false;
            }

        }

        

        private static bool SetLocalDateTime(SystemTime dateTime)
        {
            // SetLocalTime returns nonzero on success.
            return SetLocalTime(ref dateTime) != 0;
        }

        private static RegistryTzi GetRegistryTziData(string timeZoneId)
        {
            // Any failure here, such as a missing key, reaches the try in UpdateCurrentTimeZone
            // and becomes an empty result.
            var registryVal = RmsRegistry.ReadBinaryValue(Microsoft.Win32.RegistryHive.LocalMachine, Paths.TimeZones + timeZoneId + @"\TZI", null);
            var size = registryVal.Length;
            // The raw bytes are copied into unmanaged memory so PtrToStructure can lay them over
            // RegistryTzi: 3 ints (12 bytes) plus 2 SYSTEMTIMEs (16 bytes each) make 44 bytes.
            IntPtr ptr = Marshal.AllocHGlobal(size);
            Marshal.Copy(registryVal, 0, ptr, size);
            var structure = (RegistryTzi)Marshal.PtrToStructure(ptr, typeof (RegistryTzi));
            Marshal.FreeHGlobal(ptr);
            return structure;
        }

        [SecurityPermissionAttribute(SecurityAction.Demand, Flags = SecurityPermissionFlag.AllFlags)]
        private static string UpdateCurrentTimeZone(string timeZoneId)
        {
            var timezones = new RmsTimeZones();
            // The incoming id is mapped to a registry key name before lookup; this call sits
            // outside the try, so its exceptions reach SetDateTime.
            timeZoneId = timezones.ConverTZZone(timeZoneId);
            try
            {
            var data = GetRegistryTziData(timeZoneId);
            var info =  new TimeZoneInformation
                {
                    Bias = data.Bias,
                    StandardBias = data.StandardBias,
                    DaylightBias = data.DaylightBias,
                    StandardDate = data.StandardDate,
                    DaylightDate = data.DaylightDate,
                    StandardName = RmsRegistry.ReadStringValue(Microsoft.Win32.RegistryHive.LocalMachine, Paths.TimeZones + timeZoneId + @"\Std", null),
                    DaylightName = RmsRegistry.ReadStringValue(Microsoft.Win32.RegistryHive.LocalMachine, Paths.TimeZones + timeZoneId + @"\Dlt", null)
                };

                // Returns the converted id on success and empty on failure or exception;
                // SetDateTime treats empty as failure.
                if (SetTimeZoneInformation(ref info))
                {
                    return timeZoneId;
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
            return string.Empty;
        }
	}
}
