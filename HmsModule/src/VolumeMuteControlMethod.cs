/*
 * Exposes volume mute as a single-argument Boolean method and translates the chosen true or false
 * into an ON or OFF device-driver command.
 */
using log4net;
using RMSClient.XMLStructs;

namespace HmsModule
{
    public class VolumeMuteControlMethod : ControlMethodSetup
    {
        public VolumeMuteControlMethod(ILog logger)
            : base(logger)
        {
            // Stores the base public-variable list, since GetEnumList is not overridden; the
            // generator ignores it for Boolean arguments.
            CurrentEnumList = GetEnumList();
        }

        public override string Description
        {
            get { return @"Select the volume mute state to apply"; }
        }

        public override string Name
        {
            get { return @"Set Volume Mute"; }
        }

        public override string ArgumentName
        {
            get { return @"Volume Mute"; }
        }

        public override string ArgumentDescription
        {
            get { return @"Set Volume Mute"; }
        }

        public override string Key
        {
            get { return @"volume.mute"; }
        }

        public override bool SingleArgumentMethod
        {
            get { return true; }
        }

        public override ParameterDataType ParameterDatatype()
        {
            return ParameterDataType.Boolean;
        }

        public override void Set(MethodExecuteResult methodExecuteResult)
        {
            if (methodExecuteResult == null) 
                return;

            var            arg = methodExecuteResult.Arguments[0];
            if (arg == null)
                return;

            var uiOption = arg.Value;

            // bool.Parse accepts only true or false, ignoring case and surrounding whitespace, and
            // throws otherwise, so nothing is sent for other values.
            uiOption = bool.Parse(uiOption) ? @"ON" : @"OFF";

            // The state is appended directly, so true produces a request ending in
            // command?setVolumeMuteON.
            WebRequestHelper.GetUrl(
                HealthMonitoringService.Properties.Settings.Default.DeviceDriverHttp + @"command?setVolumeMute" + uiOption,
                "Failed to Contact Device Driver Server", Logger);
        }
    }
}
