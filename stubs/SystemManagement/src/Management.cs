// Stand-in for WMI (System.Management), which Mono ships only as throwing stubs. It answers the classes the suite
// queries from this machine's own figures (network interfaces, host name, memory, root file system, /sys board name) and
// applies the methods called on them to its own state only: nothing on the machine is changed.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace System.Management
{
    public class ManagementBaseObject
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public object this[string propertyName]
        {
            get { return GetPropertyValue(propertyName); }
        }

        public object GetPropertyValue(string propertyName)
        {
            object value;
            // An unknown property gives null here, where WMI throws a ManagementException.
            return Values.TryGetValue(propertyName, out value) ? value : null;
        }

        public PropertyDataCollection Properties
        {
            get { return new PropertyDataCollection(this); }
        }
    }

    public class PropertyDataCollection
    {
        readonly ManagementBaseObject owner;

        internal PropertyDataCollection(ManagementBaseObject owner)
        {
            this.owner = owner;
        }

        public PropertyData this[string propertyName]
        {
            get { return new PropertyData { Value = owner.GetPropertyValue(propertyName) }; }
        }
    }

    public class PropertyData
    {
        public object Value { get; internal set; }
    }

    public class ManagementObject : ManagementBaseObject
    {
        internal string ClassName;

        public ManagementObject()
        {
        }

        /// <summary>
        /// The instance of a path such as win32_logicaldisk.deviceid="c:"; Get fills it.
        /// </summary>
        public ManagementObject(string path)
        {
            // Only the class name before the first '.' is kept and the key is dropped, so Get
            // copies in the class's first instance whatever key the path names, where WMI fetches
            // the instance that key names.
            ClassName = path.Split('.')[0];
        }

        public void Get()
        {
            ManagementObject instance = Machine.Instances(ClassName).FirstOrDefault();
            if (instance != null)
            {
                foreach (var property in instance.Values)
                {
                    Values[property.Key] = property.Value;
                }
            }
        }

        public object InvokeMethod(string methodName, object[] args)
        {
            Machine.Apply(this, methodName, args ?? new object[0]);
            // Always returns 0 whatever the method did, where WMI returns the ReturnValue the
            // method reports.
            return 0u;
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            this.objects = objects;
        }

        public IEnumerator GetEnumerator()
        {
            return objects.GetEnumerator();
        }
    }

    public class ManagementObjectSearcher
    {
        readonly string query;

        public ManagementObjectSearcher(string queryString)
        {
            query = queryString;
        }

        /// <summary>
        /// The instances of the class named after FROM.
        /// </summary>
        public ManagementObjectCollection Get()
        {
            string[] words = query.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            int from = Array.FindIndex(words, w => w.Equals("FROM", StringComparison.OrdinalIgnoreCase));
            // Only the word after FROM is read, so any WHERE clause is ignored and every instance
            // of the class comes back, where WMI filters by the query.
            return new ManagementObjectCollection(Machine.Instances(words[from + 1]));
        }
    }

    /// <summary>
    /// This machine as WMI shows it, with what the methods called set.
    /// </summary>
    static class Machine
    {
        static readonly object Lock = new object();
        static ManagementObject adapter;
        static ManagementObject computer;

        internal static List<ManagementObject> Instances(string className)
        {
            lock (Lock)
            {
                switch (className.ToLowerInvariant())
                {
                    case "win32_networkadapterconfiguration":
                        adapter = adapter ?? Adapter();
                        // A single instance for the first IPv4 interface that is up, where WMI
                        // gives one per adapter.
                        return new List<ManagementObject> { adapter };
                    case "win32_computersystem":
                        computer = computer ?? new ManagementObject { ClassName = "Win32_ComputerSystem" };
                        computer.Values["Name"] = computer.GetPropertyValue("Name") ?? Dns.GetHostName();
                        computer.Values["TotalPhysicalMemory"] = MemoryBytes();
                        return new List<ManagementObject> { computer };
                    case "win32_logicaldisk":
                        // The system drive is this machine's root file system.
                        var root = new DriveInfo("/");
                        var disk = new ManagementObject { ClassName = "Win32_LogicalDisk" };
                        disk.Values["DeviceID"] = "C:";
                        disk.Values["Size"] = (ulong)root.TotalSize;
                        disk.Values["FreeSpace"] = (ulong)root.AvailableFreeSpace;
                        return new List<ManagementObject> { disk };
                    case "win32_baseboard":
                        var board = new ManagementObject { ClassName = "Win32_BaseBoard" };
                        board.Values["Product"] = File.Exists("/sys/class/dmi/id/board_name") ? File.ReadAllText("/sys/class/dmi/id/board_name").Trim() : string.Empty;
                        return new List<ManagementObject> { board };
                    default:
                        return new List<ManagementObject>();
                }
            }
        }

        static ulong MemoryBytes()
        {
            const string memInfo = "/proc/meminfo";
            string total = File.Exists(memInfo) ? File.ReadAllLines(memInfo).FirstOrDefault(l => l.StartsWith("MemTotal:")) : null;
            return total == null ? 0 : ulong.Parse(total.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[1]) * 1024;
        }

        static ManagementObject Adapter()
        {
            NetworkInterface nic = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n =>
                n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.OperationalStatus == OperationalStatus.Up
                && n.GetIPProperties().UnicastAddresses.Any(a => a.Address.AddressFamily == AddressFamily.InterNetwork));
            var result = new ManagementObject { ClassName = "Win32_NetworkAdapterConfiguration" };
            if (nic == null)
            {
                return result;
            }
            IPInterfaceProperties ip = nic.GetIPProperties();
            UnicastIPAddressInformation address = ip.UnicastAddresses.First(a => a.Address.AddressFamily == AddressFamily.InterNetwork);
            result.Values["MACAddress"] = string.Join(":", nic.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")));
            result.Values["IPAddress"] = new[] { address.Address.ToString() };
            result.Values["IPSubnet"] = new[] { address.IPv4Mask == null ? "0.0.0.0" : address.IPv4Mask.ToString() };
            result.Values["DefaultIPGateway"] = ip.GatewayAddresses.Select(g => g.Address.ToString()).ToArray();
            result.Values["DNSServerSearchOrder"] = ip.DnsAddresses.Where(d => d.AddressFamily == AddressFamily.InterNetwork).Select(d => d.ToString()).ToArray();
            result.Values["DHCPEnabled"] = false;
            result.Values["DNSHostName"] = Dns.GetHostName();
            return result;
        }

        internal static void Apply(ManagementObject target, string method, object[] args)
        {
            var properties = target.Values;
            lock (Lock)
            {
                switch (method)
                {
                    case "EnableStatic":
                        properties["IPAddress"] = args[0];
                        properties["IPSubnet"] = args[1];
                        properties["DHCPEnabled"] = false;
                        break;
                    case "EnableDHCP":
                        properties["DHCPEnabled"] = true;
                        break;
                    case "SetGateways":
                        properties["DefaultIPGateway"] = args[0];
                        break;
                    case "SetDNSServerSearchOrder":
                        properties["DNSServerSearchOrder"] = args[0];
                        break;
                    case "Rename":
                        properties["Name"] = args[0];
                        if (adapter != null)
                        {
                            adapter.Values["DNSHostName"] = args[0];
                        }
                        break;
                }
            }
        }
    }
}
