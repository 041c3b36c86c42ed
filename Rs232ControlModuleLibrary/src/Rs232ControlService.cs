using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Net;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using CALLABEX.IS.Janus;
using ConfigModuleUtilsLibrary;
using ConfigModuleUtilsLibrary.Registry;
using Unity;
using Microsoft.Win32;
using SharedTypes;

namespace Rs232ControlModuleLibrary
{
    [RegisteredService(typeof(IRs232ControlService))]
    public class Rs232ControlService : IRs232ControlService
    {
        /// <summary>
        /// Registry value paths under the local machine hive; each serial value path is the Serial
        /// key plus one value name, and CheckRs232Registry needs a value present at each of them.
        /// </summary>
        private static class Paths
        {
            internal const string LiveMonitorEnabled = @"\SOFTWARE\DorlaVia\NordaVo\MachineManager\Default\LiveMonitor" + @"\Enabled";

            private const string MachineManager = @"\SOFTWARE\DorlaVia\NordaVo\MachineManager\Default\";
            internal const string MachineManagerRs232 = MachineManager + @"Serial";
            internal const string MachineManagerRs232BaudRate = MachineManagerRs232 + @"\BaudRate";
            internal const string MachineManagerRs232ComPort = MachineManagerRs232 + @"\COMPort";
            internal const string MachineManagerRs232DataBits = MachineManagerRs232 + @"\DataBits";
            internal const string MachineManagerRs232FlowControlDtr = MachineManagerRs232 + @"\FlowControlDTR";
            internal const string MachineManagerRs232FlowControlRts = MachineManagerRs232 + @"\FlowControlRTS";
            internal const string MachineManagerRs232FlowControlXonXoff = MachineManagerRs232 + @"\FlowControlXonXoff";
            internal const string MachineManagerRs232LogCommunication = MachineManagerRs232 + @"\LogCommunication";
            internal const string MachineManagerRs232Parity = MachineManagerRs232 + @"\Parity";
            internal const string MachineManagerRs232StopBits = MachineManagerRs232 + @"\StopBits";
            internal const string MachineManagerRs232TimeOut = MachineManagerRs232 + @"\TimeOut";

            internal const string PathsResources = MachineManager + @"Paths\Resources";
        }

        /// <summary>
        /// Injected by Unity; every registry read and write in this class goes through it, so it
        /// must be set before any member that touches the registry.
        /// </summary>
        [Dependency]
        public RegistryParseDecorator Registry { get; set; }

        /// <summary>
        /// Unlike the serial settings, this flag is read and written straight in the registry,
        /// defaulting to false when the value is missing.
        /// </summary>
        public bool Active
        {
            get
            {
                return Registry.ReadBooleanValue(RegistryHive.LocalMachine, Paths.LiveMonitorEnabled, false);
            }

            set
            {
                Registry.WriteBooleanValue(RegistryHive.LocalMachine, Paths.LiveMonitorEnabled, value);
            }
        }

        /// <summary>
        /// Reading gives "Disabled" while Active is false, otherwise the ID from
        /// ActiveProtocol.Ini; writing sends the name to the machine manager's protocol page
        /// instead of changing the file directly.
        /// </summary>
        public string ActiveProtocol
        {
            get
            {
                return GetProtocolProperty();
            }

            set
            {
                SetProtocolProperty(value);
            }
        }

        /// <summary>
        /// Each of these serial properties issues one HTTP request per get or set; the reply body
        /// is converted with Convert, so a non-numeric reply throws FormatException.
        /// </summary>
        public int BaudRate
        {
            get
            {
                return Convert.ToInt32(GetConfigProperty(Properties.Resources.BaudRate));
            }

            set
            {
                SetConfigProperty(Properties.Resources.BaudRate, value);
            }
        }

        public int ComPort
        {
            get
            {
                return Convert.ToInt32(GetConfigProperty(Properties.Resources.ComPort));
            }

            set
            {
                SetConfigProperty(Properties.Resources.ComPort, value);
            }
        }

        /// <summary>
        /// Sent and stored as the enum's underlying integer, since GetHashCode on an enum returns
        /// that value; reading maps the reply back with Eight as the fallback.
        /// </summary>
        public Rs232DataBits DataBits
        {
            get
            {
                return Enum<Rs232DataBits>.FromHashCode(GetConfigProperty(Properties.Resources.DataBits), Rs232DataBits.Eight);
            }

            set
            {
                SetConfigProperty(Properties.Resources.DataBits, value.GetHashCode());
            }
        }

        /// <summary>
        /// Flow-control settings and Parity travel as enum member names rather than numbers,
        /// matching the string registry defaults such as "Disable" and "None".
        /// </summary>
        public Rs232FlowControlDtr FlowControlDtr
        {
            get
            {
                var flowControlDtr = GetConfigProperty(Properties.Resources.FlowControlDtr);
                return Enum<Rs232FlowControlDtr>.Parse(flowControlDtr);
            }

            set
            {
                SetConfigProperty(Properties.Resources.FlowControlDtr, value.ToString());
            }
        }

        public Rs232FlowControlRts FlowControlRts
        {
            get
            {
                var flowControlRts = GetConfigProperty(Properties.Resources.FlowControlRts);
                return Enum<Rs232FlowControlRts>.Parse(flowControlRts);
            }

            set
            {
                SetConfigProperty(Properties.Resources.FlowControlRts, value.ToString());
            }
        }

        public Rs232FlowControlXonXoff FlowControlXonXoff
        {
            get
            {
                var flowControlXonXoff = GetConfigProperty(Properties.Resources.FlowControlXonXoff);
                return Enum<Rs232FlowControlXonXoff>.Parse(flowControlXonXoff);
            }

            set
            {
                SetConfigProperty(Properties.Resources.FlowControlXonXoff, value.ToString());
            }
        }

        /// <summary>
        /// Host for both the HTTP requests and the process lookup; null or empty means 127.0.0.1.
        /// </summary>
        public string Ip { get; set; }

        /// <summary>
        /// Sent as "True" or "False", and the reply is parsed with Convert.ToBoolean, which accepts
        /// only those words in any letter case.
        /// </summary>
        public bool LogCommunication
        {
            get
            {
                return Convert.ToBoolean(GetConfigProperty(Properties.Resources.LogCommunication));
            }

            set
            {
                SetConfigProperty(Properties.Resources.LogCommunication, value.ToString());
            }
        }

        public bool MachineManagerIsRunning
        {
            get
            {
                return GetIsMachineManagerRunning();
            }
        }

        public Rs232Parity Parity
        {
            get
            {
                return Enum<Rs232Parity>.Parse(GetConfigProperty(Properties.Resources.Parity));
            }

            set
            {
                SetConfigProperty(Properties.Resources.Parity, value.ToString());
            }
        }

        /// <summary>
        /// Zero means the default port 25002.
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// Sent as the enum's underlying integer, the same way as DataBits; reading falls back to
        /// One.
        /// </summary>
        public Rs232StopBits StopBits
        {
            get
            {
                return Enum<Rs232StopBits>.FromHashCode(GetConfigProperty(Properties.Resources.StopBits), Rs232StopBits.One);
            }

            set
            {
                SetConfigProperty(Properties.Resources.StopBits, value.GetHashCode());
            }
        }

        public int TimeOut
        {
            get
            {
                return Convert.ToInt32(GetConfigProperty(Properties.Resources.TimeOut));
            }

            set
            {
                SetConfigProperty(Properties.Resources.TimeOut, value);
            }
        }

        /// <summary>
        /// If the Serial key is missing, all ten values are written with defaults; otherwise only
        /// the missing values are added. When anything was written, the method pauses 200 ms and
        /// restarts the service, and it always pauses 500 ms at the end, so a call blocks for at
        /// least half a second.
        /// </summary>
        public void CheckRs232Registry()
        {
            bool haveRs232Registry;

            if (!Registry.KeyExists(RegistryHive.LocalMachine, Paths.MachineManagerRs232))
            {
                //key doesn't exist, create all
                haveRs232Registry = CreateEntireRs232Registry();
            }
            else
            {
                // work through each port entry
                haveRs232Registry = CheckIndividualRs232PropertyEntries();
            }
            if (haveRs232Registry)
            {
                Thread.Sleep(200);
                RestartMachineManager();
            }
            Thread.Sleep(500);
        }

        public string AvailableComPorts
        {
            get
            {
                // Each name is followed by one space, for example "COM1 COM3 " with a trailing
                // space; with no ports the result is an empty string.
                var portNames = SerialPort.GetPortNames();
                var compNames = string.Empty;
                foreach (var name in portNames )
                {
                    compNames += name + " ";
                }
                return compNames;
            }
        }

        public string GetProtocols()
        {
            return GetProtocolsFromXmlFiles();
        }

        public bool RestartMachineManager()
        {
            // Waits up to 30000 ms in total for the stop and start together and returns false on
            // any failure.
            return RestartService("ISMachineManager", 30000);
        }

        /// <summary>
        /// Returns the full path written, or an empty string when no name is given or the name
        /// resolves outside the resources folder. An existing file is renamed to name plus
        /// ".BACKUP", replacing any earlier backup, before the new contents are written, so one
        /// previous version is kept.
        /// </summary>
        public string UploadProtocolFile(string protocolFileName, string protocolFileContents)
        {
            if (!String.IsNullOrEmpty(protocolFileName))
            {
                var resourceFolder = GetResourcesFolder();
                var filename = Path.Combine(resourceFolder, protocolFileName);

                if (!IsPathInsideFolder(resourceFolder, filename))
                {
                    return string.Empty;
                }

                if (File.Exists(filename))
                {
                    var backupFilename = filename + ".BACKUP";
                    if (File.Exists(backupFilename))
                    {
                        File.Delete(backupFilename);
                    }
                    File.Move(filename, backupFilename);
                }
                using (var fileStream = new StreamWriter(filename))
                {
                    fileStream.Write(protocolFileContents);
                }
                return filename;
            }
            return string.Empty;
        }

        /// <summary>
        /// Resolves both paths to full form and requires the target to start with the folder plus a
        /// trailing separator and be longer than it. Example with folder C:\Res: C:\Res\a.xml
        /// passes; ..\a.xml resolving to C:\a.xml fails; C:\ResOther\a.xml fails because of the
        /// added separator; C:\Res\ itself fails on length. The comparison ignores letter case, and
        /// an empty folder means the current directory.
        /// </summary>
        private static bool IsPathInsideFolder(string folder, string path)
        {
            var folderFullPath = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            if (!folderFullPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                folderFullPath += Path.DirectorySeparatorChar;
            }
            var fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(folderFullPath, StringComparison.OrdinalIgnoreCase)
                   && fullPath.Length > folderFullPath.Length;
        }

        private string BuildBaseUri()
        {
            return string.Format("http://{0}:{1}/", GetIp(), GetPort());
        }

        private Uri BuildCommandUri(string page, string name, object value)
        {
            var uri = BuildBaseUri();
            if (name != null)
            {
                uri += string.Format("{0}?{1}", page + ".html", name);
                if (value != null)
                {
                    uri += string.Format("={0}", value);
                }
            }
            else
            {
                uri += string.Format("{0}", page + ".html");
            }
            return new Uri(uri);
        }

        private Uri BuildConfigCommandUri(string name, object value = null)
        {
            return BuildCommandUri("configcommand", name, value);
        }

        /// <summary>
        /// With a name, for example "Generic 9600", the name alone forms the query, with no value,
        /// as protocol.html?Generic 9600.
        /// </summary>
        private Uri BuildProtocolCommandUri(string name = null)
        {
            return BuildCommandUri("protocol", name, null);
        }

        /// <summary>
        /// The results are combined with |= rather than ||, so all ten entries are checked and
        /// filled even after one was missing; the result is true when at least one value was
        /// written.
        /// </summary>
        private bool CheckIndividualRs232PropertyEntries()
        {
            var haveRs232Registry = CheckRs232RegistryEntry(RegistryValueKind.DWord, Paths.MachineManagerRs232BaudRate, 
                                                            CreateRs232BaudRateRegistryEntry);
            haveRs232Registry |= CheckRs232RegistryEntry(RegistryValueKind.DWord, Paths.MachineManagerRs232ComPort, 
                                                         CreateRs232ComPortRegistryEntry);
            haveRs232Registry |= CheckRs232RegistryEntry(RegistryValueKind.DWord, Paths.MachineManagerRs232DataBits,
                                                         CreateRs232DataBitsRegistryEntry);
            haveRs232Registry |= CheckRs232RegistryEntry(RegistryValueKind.String, Paths.MachineManagerRs232FlowControlDtr,
                                                         CreateRs232FlowControlDtrRegistryEntry);
            haveRs232Registry |= CheckRs232RegistryEntry(RegistryValueKind.String, Paths.MachineManagerRs232FlowControlRts,
                                                         CreateRs232FlowControlRtsRegistryEntry);
            haveRs232Registry |= CheckRs232RegistryEntry(RegistryValueKind.String, Paths.MachineManagerRs232FlowControlXonXoff,
                                                         CreateRs232FlowControlXonXoffRegistryEntry);
            haveRs232Registry |= CheckRs232RegistryEntry(RegistryValueKind.DWord, Paths.MachineManagerRs232LogCommunication,
                                                         CreateRs232LogCommunicationRegistryEntry);
            haveRs232Registry |= CheckRs232RegistryEntry(RegistryValueKind.String, Paths.MachineManagerRs232Parity,
                                                         CreateRs232ParityRegistryEntry);
            haveRs232Registry |= CheckRs232RegistryEntry(RegistryValueKind.DWord, Paths.MachineManagerRs232StopBits,
                                                         CreateRs232StopBitsRegistryEntry);
            haveRs232Registry |= CheckRs232RegistryEntry(RegistryValueKind.DWord, Paths.MachineManagerRs232TimeOut,
                                                         CreateRs232TimeOutRegistryEntry);
            return haveRs232Registry;
        }

        /// <summary>
        /// The value kind is not read; a value counts as present by path alone, so a value of the
        /// wrong type is left as it is.
        /// </summary>
        private bool CheckRs232RegistryEntry(RegistryValueKind valueKind, string path, Action action)
        {
            var haveRs232Registry = false;
            if (!Registry.ValueExists(RegistryHive.LocalMachine, path))
            {
                action();
                haveRs232Registry = true;
            }
            return haveRs232Registry;
        }

        /// <summary>
        /// Always returns true, so seeding the whole key always triggers the service restart in
        /// CheckRs232Registry.
        /// </summary>
        private bool CreateEntireRs232Registry()
        {
            CreateRs232BaudRateRegistryEntry();
            CreateRs232ComPortRegistryEntry();
            CreateRs232DataBitsRegistryEntry();
            CreateRs232FlowControlDtrRegistryEntry();
            CreateRs232FlowControlRtsRegistryEntry();
            CreateRs232FlowControlXonXoffRegistryEntry();
            CreateRs232LogCommunicationRegistryEntry();
            CreateRs232ParityRegistryEntry();
            CreateRs232StopBitsRegistryEntry();
            CreateRs232TimeOutRegistryEntry();
            return true;
        }

        /// <summary>
        /// The Create methods write these defaults: 9600 baud, COM port 1, 8 data bits, "Disable"
        /// for each flow control, logging 0, parity "None", stop bits 1 and timeout 1000.
        /// </summary>
        private void CreateRs232BaudRateRegistryEntry()
        {
            Registry.WriteIntegerValue(RegistryHive.LocalMachine, Paths.MachineManagerRs232BaudRate, (uint)9600);
        }

        private void CreateRs232ComPortRegistryEntry()
        {
            Registry.WriteIntegerValue(RegistryHive.LocalMachine, Paths.MachineManagerRs232ComPort, (uint)1);
        }

        private void CreateRs232DataBitsRegistryEntry()
        {
            Registry.WriteIntegerValue(RegistryHive.LocalMachine, Paths.MachineManagerRs232DataBits, (uint)8);
        }

        private void CreateRs232FlowControlDtrRegistryEntry()
        {
            Registry.WriteStringValue(RegistryHive.LocalMachine, Paths.MachineManagerRs232FlowControlDtr, "Disable");
        }

        private void CreateRs232FlowControlRtsRegistryEntry()
        {
            Registry.WriteStringValue(RegistryHive.LocalMachine, Paths.MachineManagerRs232FlowControlRts, "Disable");
        }

        private void CreateRs232FlowControlXonXoffRegistryEntry()
        {
            Registry.WriteStringValue(RegistryHive.LocalMachine, Paths.MachineManagerRs232FlowControlXonXoff, "Disable");
        }

        private void CreateRs232LogCommunicationRegistryEntry()
        {
            Registry.WriteIntegerValue(RegistryHive.LocalMachine, Paths.MachineManagerRs232LogCommunication, (uint)0);
        }

        private void CreateRs232ParityRegistryEntry()
        {
            Registry.WriteStringValue(RegistryHive.LocalMachine, Paths.MachineManagerRs232Parity, "None");
        }

        private void CreateRs232StopBitsRegistryEntry()
        {
            Registry.WriteIntegerValue(RegistryHive.LocalMachine, Paths.MachineManagerRs232StopBits, (uint)1);
        }

        private void CreateRs232TimeOutRegistryEntry()
        {
            Registry.WriteIntegerValue(RegistryHive.LocalMachine, Paths.MachineManagerRs232TimeOut, (uint)1000);
        }
        
        /// <summary>
        /// A read is a GET with the name and no value, and the whole response body is returned as
        /// the value.
        /// </summary>
        private string GetConfigProperty(string name)
        {
            var uri = BuildConfigCommandUri(name);

            return GetServerResponse(uri);
        }

        private string GetIp()
        {
            var ip = "127.0.0.1";

            if (!string.IsNullOrEmpty(Ip))
            {
                ip = Ip;
            }

            return ip;
        }

        private bool GetIsMachineManagerRunning()
        {
            // Looks up processes named MachineManagerSvc on the host from GetIp, so with Ip set
            // this asks a remote machine.
            var processes = Process.GetProcessesByName("MachineManagerSvc", GetIp());
            return processes.Length > 0;
        }

        private int GetPort()
        {
            var port = 25002;

            if (Port != 0)
            {
                port = Port;
            }

            return port;
        }

        /// <summary>
        /// The monitor flag takes priority: when it is off the INI file is not opened.
        /// </summary>
        private string GetProtocolProperty()
        {
            if (!Active)
            {
                return "Disabled";
            }
            return GetActiveProtocolFromIniFile();
        }

        /// <summary>
        /// Reads the IniFile 'ActiveProtocol.Ini'.
        /// Format is typically two lines
        /// [PROTOCOL]
        /// ID=Generic 9600
        /// </summary>
        private string GetActiveProtocolFromIniFile()
        {
            // A file whose content does not split into exactly two non-empty lines gives an empty
            // string; Replace removes every "ID=" in the second line, not just a leading one. A
            // missing file throws from the StreamReader.
            string protocolName = string.Empty;
            var resourceFolder = GetResourcesFolder();
            using (var streamReader = new StreamReader(Path.Combine(resourceFolder, "ActiveProtocol.Ini")))
            {
                var contentArray = streamReader.ReadToEnd().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                if (contentArray.Length == 2)
                {
                    protocolName = contentArray[1].Replace("ID=", string.Empty);
                }
            }
            return protocolName;
        }

        private string GetProtocolsFromXmlFiles()
        {
            List<string> protocols = new List<string>();

            var resourceFolder = GetResourcesFolder();

            // The folder comes from the registry with an empty default, and Directory.GetFiles
            // throws ArgumentException for an empty path.
            var filesToRead = Directory.GetFiles(resourceFolder, "*.xml");

            foreach (var file in filesToRead)
            {
                var foundProtocols = GetProtocolsFromOneXmlFile(file);
                protocols.AddRange(foundProtocols);
            }

            // IDs from all files are joined by semicolons in file order, for example files holding
            // A, B and C give "A;B;C"; duplicates are kept and no files give an empty string.
            return string.Join(";", protocols.ToArray());
        }

        private static IEnumerable<string> GetProtocolsFromOneXmlFile(string file)
        {
            var protocols = new List<string>();
            // A DTD is processed but the null resolver fetches no external resources.
            var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Parse, XmlResolver = null };
            XElement xmlNode;
            using (var xmlReader = XmlReader.Create(file, readerSettings))
            {
                xmlNode = XElement.Load(xmlReader);
            }
            // DescendantsAndSelf includes the root, and the match uses the lowercased local name,
            // so Protocol or PROTOCOL in any namespace counts while the id attribute name must be
            // lowercase; a protocol element without id is skipped.
            IEnumerable<XElement> elements = xmlNode.DescendantsAndSelf();
            foreach (XElement protocolNode in elements)
            {
                string nodeName = protocolNode.Name.LocalName.ToLower();

                if (nodeName == "protocol")
                {
                    XAttribute id = protocolNode.Attribute("id");

                    if (id != null)
                    {
                        protocols.Add(id.Value);
                    }
                }
            }

            return protocols;
        }

        private string GetResourcesFolder()
        {
            return Registry.ReadStringValue(RegistryHive.LocalMachine, Paths.PathsResources,
                                            string.Empty);
        }

        /// <summary>
        /// Any HTTP error status or connection failure surfaces as a WebException from GetResponse;
        /// a null response stream gives an empty string.
        /// </summary>
        private static string GetServerResponse(Uri uri)
        {
            var result = string.Empty;

            var httpWebRequest = (HttpWebRequest)WebRequest.Create(uri);
            httpWebRequest.UserAgent = "WebConfig Rs232 Control Client";
            httpWebRequest.Method = "GET";

            var httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();

            Stream responseStream = httpWebResponse.GetResponseStream();

            if (responseStream != null)
            {
                using (var streamReader = new StreamReader(responseStream))
                {
                    result = streamReader.ReadToEnd();
                }
            }

            return result;
        }

        private bool RestartService(string serviceName, int timeoutMilliseconds)
        {
            var service = new System.ServiceProcess.ServiceController(serviceName);
            try
            {
                // The start wait gets what is left of the budget: with 30000 ms and a stop taking
                // 4000 ms, the start may wait 26000 ms.
                var tickCountStart = Environment.TickCount;
                var timeOut = TimeSpan.FromMilliseconds(timeoutMilliseconds);
                service.Stop();
                service.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Stopped, timeOut);
                var tickCountEnd = Environment.TickCount;
                timeOut = TimeSpan.FromMilliseconds(timeoutMilliseconds - (tickCountEnd - tickCountStart));
                service.Start();
                service.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Running, timeOut);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The value is put into the query with its string form, and the response body is
        /// discarded.
        /// </summary>
        private void SetConfigProperty(string name, object value)
        {
            var uri = BuildConfigCommandUri(name, value);

            GetServerResponse(uri);
        }

        private void SetProtocolProperty(string name)
        {
            var uri = BuildProtocolCommandUri(name);

            GetServerResponse(uri);
        }
    }
}
