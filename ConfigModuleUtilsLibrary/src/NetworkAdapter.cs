/*
 * LoadSettings fills the properties from the first IP-enabled adapter that WMI returns. Callers
 * then edit those properties and call SaveSettings, which applies them to the first adapter of the
 * same query and renames the computer when HostName differs. Both methods return without doing
 * anything when no adapter is IP-enabled.
 */
using System.Linq;
using System.Management;
using System.Net;

namespace ConfigModuleUtilsLibrary
{
    /// <summary>
    /// The TCP/IP settings of the player's network adapter (the first IP-enabled one), read and applied through WMI's
    /// Win32_NetworkAdapterConfiguration; the host name through Win32_ComputerSystem.
    /// </summary>
    public class NetworkAdapter
    {
        public IPAddress IP { get; set; }
        public IPAddress Subnet { get; set; }
        public IPAddress Gateway { get; set; }
        public IPAddress[] DNS { get; set; }
        public bool DHCPEnabled { get; set; }
        public string HostName { get; set; }
        public string MacAddress { get; private set; }

        public void LoadSettings()
        {
            ManagementObject adapter = Adapter();
            if (adapter == null)
            {
                return;
            }
            MacAddress = (string)adapter["MACAddress"];
            IP = First(adapter["IPAddress"]);
            Subnet = First(adapter["IPSubnet"]);
            Gateway = First(adapter["DefaultIPGateway"]);
            // A null DNS list becomes an empty array, and each entry is parsed, so a malformed
            // string throws.
            DNS = ((string[])adapter["DNSServerSearchOrder"] ?? new string[0]).Select(IPAddress.Parse).ToArray();
            DHCPEnabled = (bool)adapter["DHCPEnabled"];
            HostName = (string)adapter["DNSHostName"];
        }

        public void SaveSettings()
        {
            ManagementObject adapter = Adapter();
            if (adapter == null)
            {
                return;
            }
            // With DHCP on, the IP, Subnet and Gateway values are not sent, but DNS is still
            // applied below.
            if (DHCPEnabled)
            {
                adapter.InvokeMethod("EnableDHCP", null);
            }
            else
            {
                // IP and Subnet must be set on this path, since ToString on a null address throws.
                adapter.InvokeMethod("EnableStatic", new object[] { new[] { IP.ToString() }, new[] { Subnet.ToString() } });
                // A null Gateway sends an empty list, and the single metric 1 goes with the one
                // gateway.
                adapter.InvokeMethod("SetGateways", new object[] { Gateway == null ? new string[0] : new[] { Gateway.ToString() }, new ushort[] { 1 } });
            }
            adapter.InvokeMethod("SetDNSServerSearchOrder", new object[] { (DNS ?? new IPAddress[0]).Select(d => d.ToString()).ToArray() });

            foreach (ManagementObject computer in new ManagementObjectSearcher("SELECT * FROM Win32_ComputerSystem").Get())
            {
                // An empty HostName leaves the computer name as it is, and a name that already
                // matches skips Rename.
                if (!string.IsNullOrEmpty(HostName) && HostName != (string)computer["Name"])
                {
                    computer.InvokeMethod("Rename", new object[] { HostName, null, null });
                }
            }
        }

        private static ManagementObject Adapter()
        {
            // Only the first match is returned, so WMI's ordering decides which adapter is used.
            foreach (ManagementObject adapter in new ManagementObjectSearcher("SELECT * FROM Win32_NetworkAdapterConfiguration WHERE IPEnabled = TRUE").Get())
            {
                return adapter;
            }
            return null;
        }

        private static IPAddress First(object addresses)
        {
            string[] list = addresses as string[];
            return list == null || list.Length == 0 ? null : IPAddress.Parse(list[0]);
        }
    }
}
