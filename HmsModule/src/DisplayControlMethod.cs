/*
 * Exposes display power as a single-argument enumeration method with the fixed choices ON and OFF,
 * and forwards the chosen value to the device driver's HTTP command endpoint.
 */
using System.Collections.Generic;
using log4net;
using RMSClient.XMLStructs;

namespace HmsModule
{
    public class DisplayControlMethod : ControlMethodSetup
    {
        public DisplayControlMethod(ILog logger)
            : base(logger)
        {
            CurrentEnumList = GetEnumList();
        }

        public override string Description
        {
            get { return @"Turn the Display Power State On or Off"; }
        }

        public override string Name
        {
            get { return @"Set Power"; }
        }

        public override string ArgumentName
        {
            get { return @"Power State"; }
        }

        public override string ArgumentDescription
        {
            get { return @"Power State On or Off"; }
        }

        public override string Key
        {
            get { return @"set.power"; }
        }

        public override bool SingleArgumentMethod
        {
            get { return true; }
        }

        /// <summary>
        /// Sealed and constant, so the constructor's call to it needs no instance state or network
        /// access.
        /// </summary>
        public sealed override List<string> GetEnumList()
        {
            return new List<string>{"ON","OFF"};
        }

        public override ParameterDataType ParameterDatatype()
        {
            return ParameterDataType.Enumeration;
        }

        /// <summary>
        /// Only the first argument is read; a null result or a null first argument sends nothing.
        /// </summary>
        public override void Set(MethodExecuteResult methodExecuteResult)
        {
            if (methodExecuteResult == null) 
                return;

            var        arg = methodExecuteResult.Arguments[0];
            if (arg == null)
                return;
                
            var value = arg.Value;
            
            // The value is appended directly to the command, so ON produces a request ending in
            // command?powerON; the reply is not checked.
            WebRequestHelper.GetUrl(
                HealthMonitoringService.Properties.Settings.Default.DeviceDriverHttp + @"command?power" + value,
                "Failed to Contact Device Driver Server", Logger);
        }
    }
}
