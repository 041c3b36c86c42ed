using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using ConfigModuleUtilsLibrary.Registry;
using Microsoft.Win32;
using Unity;

namespace SerialControlModuleLibrary
{
    /// <summary>
    /// The serial control of the display: the port settings the machine manager reads from the registry, the device
    /// protocol files (.xdd) in its resources folder, the display inputs a protocol offers, and the active protocol.
    /// </summary>
    public class SerialControlModule
    {
        private const string Disabled = "Disabled";
        private const string ProtocolExtension = ".xdd";
        private const string Settings = @"\SOFTWARE\DorlaVia\NordaVo\MachineManager\Default\SerialControl\";
        private const string ResourcesPath = @"\SOFTWARE\DorlaVia\NordaVo\MachineManager\Default\Paths\Resources";
        private const RegistryHive Hive = RegistryHive.LocalMachine;

        /// <summary>
        /// Kept between the two calls of an upload (the name, then the contents), which reach different instances.
        /// </summary>
        private static string uploadProtocolFileName = string.Empty;

        [Dependency]
        public RegistryParseDecorator Registry { get; set; }

        public int BaudRate
        {
            get { return (int)Registry.ReadIntegerValue(Hive, Settings + "BaudRate", 9600); }
            set { Registry.WriteIntegerValue(Hive, Settings + "BaudRate", (uint)value); }
        }

        public int ComPort
        {
            get { return (int)Registry.ReadIntegerValue(Hive, Settings + "COMPort", 1); }
            set { Registry.WriteIntegerValue(Hive, Settings + "COMPort", (uint)value); }
        }

        public int TimeOut
        {
            get { return (int)Registry.ReadIntegerValue(Hive, Settings + "TimeOut", 1000); }
            set { Registry.WriteIntegerValue(Hive, Settings + "TimeOut", (uint)value); }
        }

        /// <summary>
        /// A SerialDataBits name.
        /// </summary>
        public string DataBits
        {
            get { return Registry.ReadStringValue(Hive, Settings + "DataBits", "Eight"); }
            set { Registry.WriteStringValue(Hive, Settings + "DataBits", value); }
        }

        /// <summary>
        /// A SerialFlowControl name.
        /// </summary>
        public string FlowControl
        {
            get { return Registry.ReadStringValue(Hive, Settings + "FlowControl", "None"); }
            set { Registry.WriteStringValue(Hive, Settings + "FlowControl", value); }
        }

        /// <summary>
        /// A SerialParity name.
        /// </summary>
        public string Parity
        {
            get { return Registry.ReadStringValue(Hive, Settings + "Parity", "None"); }
            set { Registry.WriteStringValue(Hive, Settings + "Parity", value); }
        }

        /// <summary>
        /// "1", "1.5" or "2".
        /// </summary>
        public string StopBits
        {
            get { return Registry.ReadStringValue(Hive, Settings + "StopBits", "1"); }
            set { Registry.WriteStringValue(Hive, Settings + "StopBits", value); }
        }

        /// <summary>
        /// The display input to select, one of the active protocol's inputs.
        /// </summary>
        public string Input
        {
            get { return Registry.ReadStringValue(Hive, Settings + "Input", string.Empty); }
            set { Registry.WriteStringValue(Hive, Settings + "Input", value); }
        }

        /// <summary>
        /// 1 when the port settings come from the protocol file instead of the settings above.
        /// </summary>
        public int UseXddSerialSettings
        {
            get { return (int)Registry.ReadIntegerValue(Hive, Settings + "UseXddSerialSettings", 0); }
            set { Registry.WriteIntegerValue(Hive, Settings + "UseXddSerialSettings", (uint)value); }
        }

        /// <summary>
        /// "True" while a protocol, not "Disabled", is active.
        /// </summary>
        public string GetActive(string args)
        {
            return (GetActiveProtocol(args) != Disabled).ToString();
        }

        public string GetActiveProtocol(string args)
        {
            return Registry.ReadStringValue(Hive, Settings + "ActiveProtocol", Disabled);
        }

        /// <summary>
        /// Makes the named protocol (or "Disabled") active and gives its name back; a protocol with no file is refused
        /// with an empty answer.
        /// </summary>
        public string SetActiveProtocol(string protocol)
        {
            if (protocol != Disabled && !File.Exists(ProtocolFile(protocol + ProtocolExtension)))
            {
                return string.Empty;
            }
            Registry.WriteStringValue(Hive, Settings + "ActiveProtocol", protocol);
            return protocol;
        }

        /// <summary>
        /// The names of the protocol files, without extension, separated by ';'.
        /// </summary>
        public string GetProtocols(string args)
        {
            string folder = ResourcesFolder();
            if (!Directory.Exists(folder))
            {
                return string.Empty;
            }
            return string.Join(";", Directory.GetFiles(folder, "*" + ProtocolExtension).Select(Path.GetFileNameWithoutExtension).OrderBy(name => name));
        }

        /// <summary>
        /// The contents of the protocol file.
        /// </summary>
        public string GetXddInfo(string protocolFileName)
        {
            return File.ReadAllText(ProtocolFile(protocolFileName));
        }

        /// <summary>
        /// The names of the protocol file's input elements, separated by ';'.
        /// </summary>
        public string Inputs(string protocolFileName)
        {
            return string.Join(";", XElement.Load(ProtocolFile(protocolFileName)).Descendants()
                .Where(element => element.Name.LocalName.Equals("input", StringComparison.OrdinalIgnoreCase))
                .Select(element => (string)element.Attribute("name") ?? element.Value));
        }

        public string UploadProtocolFileName(string protocolFileName)
        {
            uploadProtocolFileName = protocolFileName;
            return protocolFileName;
        }

        /// <summary>
        /// Writes the uploaded protocol file under the name given before and gives its name back; a name that is no
        /// .xdd file of the resources folder is refused with an empty answer.
        /// </summary>
        public string UploadProtocolFile(byte[] contents)
        {
            string name = uploadProtocolFileName;
            if (!name.EndsWith(ProtocolExtension, StringComparison.OrdinalIgnoreCase) || Path.GetFileName(name) != name)
            {
                return string.Empty;
            }
            Directory.CreateDirectory(ResourcesFolder());
            File.WriteAllText(ProtocolFile(name), Encoding.UTF8.GetString(contents));
            return name;
        }

        private string ProtocolFile(string protocolFileName)
        {
            return Path.Combine(ResourcesFolder(), Path.GetFileName(protocolFileName));
        }

        private string ResourcesFolder()
        {
            return Registry.ReadStringValue(Hive, ResourcesPath, string.Empty);
        }
    }
}
