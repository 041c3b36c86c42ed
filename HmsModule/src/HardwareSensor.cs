/*
 * A threshold sensor backed by one OpenHardwareMonitor sensor, which refreshes its hardware before
 * every read.
 */
using OpenHardwareMonitor.Hardware;

namespace HmsModule
{
    public class HardwareSensor : ThresholdSensor
    {
        public ISensor OpenHwSensor { get; set; }

        public override object CurrentValue()
        {
            OpenHwSensor.Hardware.Update();
            return OpenHwSensor.Value;
        }
    }
}
