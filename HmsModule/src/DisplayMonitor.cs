using HealthMonitoringService.Properties;

namespace HmsModule
{
    /// <summary>
    /// The display, through the device driver's HTTP server: each sensor asks it one command (CmdName). Its
    /// sensors belong to the display asset, so they are registered apart from the player's.
    /// </summary>
    public class DisplayMonitor : MonitorBase
    {
        public override bool AutoPopulated()
        {
            return true;
        }

        public override IThresholdSensor CreateNewSensor(string id)
        {
            var sensor = new DisplaySensor { Id = id };
            sensor.Init(Container);
            return sensor;
        }
    }

    public class DisplaySensor : ThresholdSensor, ISerialSensor
    {
        public string CmdName { get; set; }

        public override bool PlayerAsset()
        {
            return false;
        }

        public override object CurrentValue()
        {
            return WebRequestHelper.GetUrl(Settings.Default.DeviceDriverHttp + DriverCommands.DeviceDriverCmd + CmdName, "Failed to Contact Device Driver Server", Logger);
        }
    }
}
