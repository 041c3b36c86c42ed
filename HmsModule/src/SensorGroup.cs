/*
 * Holds one monitor's sensors; FindSensor considers only threshold sensors and returns the first
 * whose Id matches by SameString, or null.
 */
using System.Collections.Generic;
using System.Linq;

namespace HmsModule
{
    /// <summary>
    /// The sensors of one monitor.
    /// </summary>
    public class SensorGroup
    {
        public List<IRmsSensorParam> Sensors = new List<IRmsSensorParam>();

        public IRmsSensorParam FindSensor(string id)
        {
            return Sensors.OfType<IThresholdSensor>().FirstOrDefault(sensor => sensor.Id.SameString(id));
        }
    }
}
