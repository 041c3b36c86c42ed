/*
 * Gathers host facts into a MetadataValues list of read-only entries: OS version, memory, C: drive
 * size, network addresses, host name and a configuration link. Generate calls the getters in a
 * fixed order, and that order becomes the list order. Add drops null results, and only the memory
 * getter can produce one. Memory and disk sizes come from WMI queries, while network values come
 * from RmsUtils.
 */
using System;
using System.Management;
using RMSClient;
using RMSClient.XMLStructs;

namespace HmsModule
{
    public static class MetadataGenerator
    {
        public static MetadataValues Generate()
        {
            var result = new MetadataValues();

            Add(result, GetOsVersion());
            Add(result, GetTotalPysicalRam());
            Add(result, GetTotalHddCap());
            Add(result, GetMacAddress());
            Add(result, GetIpAddress());
            Add(result, GetHostName());
            Add(result, GetSubnet());
            Add(result, GetGateway());
            Add(result, GetWebConfig());

            return result;
        }

        public static void Add(MetadataValues result, MetadataValue item)
        {
            // Only GetTotalPysicalRam returns null, when its WMI query yields no rows; every other
            // getter returns a value from GetNewValue.
            if (item == null)
                return;
            result.Metadatavalues.Add(item);
        }

        private static MetadataValue GetGateway()
        {
            return GetNewValue("Gateway Address", "Gateway-Address", RmsUtils.Gateway(),
                               RmsMetaDataTypes.MetaDataType_String);
        }

        private static MetadataValue GetSubnet()
        {
            return GetNewValue("Subnet Address", "Subnet-Address", RmsUtils.SubnetMask(),
                               RmsMetaDataTypes.MetaDataType_String);
        }

        private static MetadataValue GetHostName()
        {
            return GetNewValue("Host Name", "Host-Name", RmsUtils.HostName(), RmsMetaDataTypes.MetaDataType_String);
        }

        private static MetadataValue GetIpAddress()
        {
            return GetNewValue("IP Address", "IP-Address", RmsUtils.IpAddress(), RmsMetaDataTypes.MetaDataType_String);
        }

        private static MetadataValue GetMacAddress()
        {
            return GetNewValue("MAC Address", "MAC-Address", RmsUtils.MacAddress("-"),
                               RmsMetaDataTypes.MetaDataType_String);
        }

        private static MetadataValue GetTotalHddCap()
        {
            // Only the C: drive is measured; Get loads the object's properties before Size is
            // read.
            var lDisk = new ManagementObject("win32_logicaldisk.deviceid=\"c:\"");
            lDisk.Get();
            UInt64 hddSizeBytes = Convert.ToUInt64(lDisk["Size"].ToString());
            // The value is sent as a bare number of gigabytes without suffix,
            // e.g. 500107862016 bytes gives "465.76".
            return GetNewValue("Hard Disk Capacity GB", "Hard-Disk-Capacity", string.Format("{0:0.00}", hddSizeBytes / (1024.0 * 1024.0 * 1024.0)),
                               RmsMetaDataTypes.MetaDataType_Decimal); // display in human readable format
        }

        private static MetadataValue GetTotalPysicalRam()
        {
            // Only the first returned row is used, because the loop returns inside its body.
            var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_Computersystem");

// get configured physical memory
            foreach (ManagementObject mo in searcher.Get())
            {
                string memsize = mo.Properties["TotalPhysicalMemory"].Value.ToString();
                // FormatBytes without a suffix keeps dividing by 1024, e.g. 8589934592 bytes gives
                // 8388608, then 8192, then 8, formatted as "8.00".
                var memtotalResult = GetNewValue("System Memory GB", "Memory-Capacity", FormatBytes(Convert.ToInt64(memsize), false),
                                   RmsMetaDataTypes.MetaDataType_Decimal);
                return memtotalResult;
            }

            return null;
        }

        private static MetadataValue GetOsVersion()
        {
            return GetNewValue("Operating System", "Operating-System", Environment.OSVersion.VersionString,
                               RmsMetaDataTypes.MetaDataType_String);
        }

        private static MetadataValue GetWebConfig()
        {
            var result = GetNewValue("Player Configuration", "Player Configuration", string.Empty,
                                     RmsMetaDataTypes.MetaDataType_HyperLink);
            // The information is carried by the hyperlink fields, which point at http on the
            // host's IP address, while Value stays empty.
            result.HyperlinkUrlValue = "http://" + RmsUtils.IpAddress();
            result.HyperlinkNameValue = result.HyperlinkUrlValue;

            return result;
        }

        public static MetadataValue GetNewValue(string name, string key, string value, string datatype)
        {
            // Every entry is marked read-only, with Readonly set to the string "true".
            var metadataValue = new MetadataValue
                {
                    Readonly = "true",
                    MetadataDataType = datatype,
                    Key = key,
                    Value = value,
                    Name = name
                };

            return metadataValue;
        }


        /// <summary>
        /// The loop divides by 1024 while the integer part of the quotient is positive; dblBytes
        /// holds the last quotient and i the number of divisions, which picks the suffix. Inputs
        /// under 1024 never enter the loop and give "0.00".
        /// </summary>
        private static string FormatBytes(float bytes, bool includeSuffix)
        {
            string[] suffix = {"B", "KB", "MB", "GB", "TB"};
            int i;
            double dblBytes = 0;

            // The condition checks the next quotient before dividing, so the loop stops once a
            // further division would fall below 1.
            for (i = 0; (int) (bytes/1024) > 0; i++, bytes /= 1024)
            {
                dblBytes = bytes/1024.0;
            }

            return !includeSuffix ? string.Format("{0:0.00}", dblBytes) : string.Format("{0:0.00} {1}", dblBytes, suffix[i]);
        }
    }
}
