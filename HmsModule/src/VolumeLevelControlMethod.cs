/*
 * Exposes volume as a single-argument Level method whose Min, Max and Step come from the LevelData
 * given to the constructor, and forwards the chosen level to the device driver.
 */
using log4net;
using RMSClient.XMLStructs;

namespace HmsModule
{
    public class VolumeLevelControlMethod : ControlMethodSetup
    {
        public VolumeLevelControlMethod(ILog logger, LevelData volumeData)
            : base(logger)
        {
            Leveldata = volumeData;
            // GetEnumList is not overridden here, so this stores the base public-variable list,
            // which ControlMethodGenerator reads only for Enumeration arguments.
            CurrentEnumList = GetEnumList();
        }

        public override string Description
        {
            // With Min "0" and Max "100" this reads: Set the volume level in the range 0 - 100.
            get { return @"Set the volume level in the range " + Leveldata.Min + @" - " + Leveldata.Max; }
        }

        public override string Name
        {
            get { return @"Set Volume Level"; }
        }

        public override string ArgumentName
        {
            get { return @"Volume Level"; }
        }

        public override string ArgumentDescription
        {
            get { return @"Set Volume Level"; }
        }

        public override string Key
        {
            get { return @"volume.level"; }
        }

        public override bool SingleArgumentMethod
        {
            get { return true; }
        }

        public override ParameterDataType ParameterDatatype()
        {
            return ParameterDataType.Level;
        }

        public override void Set(MethodExecuteResult methodExecuteResult)
        {
            if (methodExecuteResult == null)
                return;

            var uiOption = methodExecuteResult.Arguments[0];
            if (uiOption == null)
                return;

            var value = uiOption.Value;

            // The value is sent as received, so 40 becomes command?setvolume=40.
            WebRequestHelper.GetUrl(HealthMonitoringService.Properties.Settings.Default.DeviceDriverHttp + @"command?setvolume=" + value,
                                    "Failed to Contact Device Driver Server", Logger);
        }
    }
}
