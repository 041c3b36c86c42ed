/*
 * Adapts IRs232ControlService for callers that work in text and numbers: enum settings go in and
 * out as member names, LogCommunication as 0 or 1, and string-taking Get/Set methods wrap service
 * calls. The service arrives by Unity property injection, so the instance must come from the
 * container. Uploading a protocol takes two calls in order: UploadProtocolFileName stores the
 * name, then UploadProtocolFile sends the contents under it.
 */
using System;
using Unity;
using SharedTypes;

namespace Rs232ControlModuleLibrary
{
    public class Rs232ControlModule
    {
        /// <summary>
        /// Setting restarts the machine manager service on every assignment, even when the value is
        /// unchanged, and the restart's result is ignored.
        /// </summary>
        public bool Active
        {
            get 
            { 
                return Service.Active;
            }
            set 
            { 
                Service.Active = value;
                Service.RestartMachineManager();
            }
        }

        public int BaudRate
        {
            get 
            { 
                return Service.BaudRate; 
            }
            set 
            { 
                Service.BaudRate = value; 
            }
        }

        /// <summary>
        /// Static, so one name is shared by every instance of this class and stays until the next
        /// UploadProtocolFileName call.
        /// </summary>
        static private string protocolFileName;

        public string AvailableComPorts
        {
            get
            {
                return Service.AvailableComPorts;
            }
        }

        public int ComPort
        {
            get
            {
                return Service.ComPort;
            }
            set
            {
                Service.ComPort = value;
            }
        }

        /// <summary>
        /// The getter yields the enum member's name; the setter turns a name back into
        /// Rs232DataBits through SharedTypes' Parse, and the other enum-as-text properties below
        /// follow the same pattern.
        /// </summary>
        public string DataBits
        {
            get
            {
                return Service.DataBits.ToString();
            }
            set
            {
                Service.DataBits = SharedTypes.Enum<Rs232DataBits>.Parse(value);
            }
        }

        public string FlowControlDtr
        {
            get
            {
                return Service.FlowControlDtr.ToString();
            }
            set
            {
                Service.FlowControlDtr = SharedTypes.Enum<Rs232FlowControlDtr>.Parse(value);
            }
        }

        public string FlowControlRts
        {
            get
            {
                return Service.FlowControlRts.ToString();
            }
            set
            {
                Service.FlowControlRts = SharedTypes.Enum<Rs232FlowControlRts>.Parse(value);
            }
        }

        public string FlowControlXonXoff
        {
            get
            {
                return Service.FlowControlXonXoff.ToString();
            }
            set
            {
                Service.FlowControlXonXoff = SharedTypes.Enum<Rs232FlowControlXonXoff>.Parse(value);
            }
        }

        /// <summary>
        /// Maps the service's boolean to 1 or 0; on set, any nonzero number, for example 5 or -1,
        /// turns logging on.
        /// </summary>
        public int LogCommunication
        {
            get
            {
                return Service.LogCommunication ? 1 : 0;
            }
            set
            {
                Service.LogCommunication = value == 0 ? false : true;
            }
        }

        public string Parity
        {
            get
            {
                return Service.Parity.ToString();
            }
            set
            {
                Service.Parity = SharedTypes.Enum<Rs232Parity>.Parse(value);
            }
        }

        /// <summary>
        /// Filled in by Unity when this object is built through the container; otherwise it stays
        /// null and every member above fails.
        /// </summary>
        [Dependency]
        public IRs232ControlService Service
        { 
            get; 
            set; 
        }

        public string StopBits
        {
            get
            {
                return Service.StopBits.ToString();
            }
            set
            {
                Service.StopBits = SharedTypes.Enum<Rs232StopBits>.Parse(value);
            }
        }      

        public int TimeOut
        {
            get
            {
                return Service.TimeOut;
            }
            set
            {
                Service.TimeOut = value;
            }
        }
        
        /// <summary>
        /// The argument is not read. Missing serial registry values are written first, which may
        /// restart the service and always waits at least 500 ms, before the flag is returned.
        /// </summary>
        public bool GetActive(string value)
        {
            CheckRs232Registry();

            return Active;
        }

        public string GetActiveProtocol(string value)
        {
            return Service.ActiveProtocol;
        }

        public string GetProtocols(string value)
        {
            return Service.GetProtocols();
        }

        /// <summary>
        /// Convert.ToBoolean accepts "true" or "false" in any letter case, gives false for null and
        /// throws FormatException for other text such as "1".
        /// </summary>
        public string SetActive(string value)
        {
            var v = Convert.ToBoolean(value);

            Active = v;

            return "";
        }

        /// <summary>
        /// "Disabled" is the text the service reports as the active protocol while the monitor is
        /// off, so a value read back can be written back as is. Any other name first switches the
        /// monitor on if it is off, which restarts the service, and then sends the name. The given
        /// name is returned unchanged.
        /// </summary>
        public string SetActiveProtocol(string name)
        {
            if (name == "Disabled")
            {
                Active = false;
            }
            else
            {
                if (!Service.Active)
                {
                    Active = true;
                }
                Service.ActiveProtocol = name;
            }
            return name;
        }

        /// <summary>
        /// Uses the name stored by UploadProtocolFileName; if none was stored, the service writes
        /// nothing and returns an empty string.
        /// </summary>
        public string UploadProtocolFile(string value)
        {
            return Service.UploadProtocolFile(protocolFileName, value);
        }

        public void UploadProtocolFileName(string value)
        {
            protocolFileName = value;
        }

        private void CheckRs232Registry()
        {
            Service.CheckRs232Registry();
        }
    }
}
