/*
 * Declares the contract for reading and changing a machine manager's serial-port settings and
 * live-monitor switch, listing and uploading protocol definitions, seeding serial registry
 * defaults and restarting that service; settings are properties and actions are methods.
 */
using SharedTypes;
namespace Rs232ControlModuleLibrary
{
    public interface IRs232ControlService
    {
        bool Active { get; set; }
        int Port { get; set; }
        int BaudRate { get; set; }
        int ComPort { get; set; }
        bool MachineManagerIsRunning { get; }
        string Ip { get; set; }
        Rs232DataBits DataBits { get; set; }
        Rs232Parity Parity { get; set; }
        Rs232StopBits StopBits { get; set; }
        Rs232FlowControlDtr FlowControlDtr { get; set; }
        Rs232FlowControlRts FlowControlRts { get; set; }
        Rs232FlowControlXonXoff FlowControlXonXoff { get; set; }
        int TimeOut { get; set; }
        bool LogCommunication { get; set; }
        string ActiveProtocol { get; set; }
        string AvailableComPorts { get; }

        string GetProtocols();
        bool RestartMachineManager();
        string UploadProtocolFile(string protocolFileName, string protocolFileContents);
        void CheckRs232Registry();
    }
}
