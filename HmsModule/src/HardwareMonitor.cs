/*
 * Wraps an OpenHardwareMonitor Computer and exposes its sensors to the monitor framework in two
 * ways: as an XML listing of the sensors and as threshold sensors found by identifier.
 * GetAvailableListNode and FindHardwareSensor walk the same tree, so every Id written into the
 * listing is one that CreateNewSensor can resolve. The tree is each hardware item plus its direct
 * sub-hardware. If opening the hardware throws, the Hardware field stays null, and both the
 * listing and the lookup return null.
 */
using System;
using System.Xml;
using log4net;
using OpenHardwareMonitor.Hardware;

namespace HmsModule
{
    public class HardwareMonitor : MonitorBase
    {
        private readonly Computer Hardware;

        public HardwareMonitor()
        {
            try
            {
                // HDDEnabled switches on disk sensors in addition to the library's default
                // hardware.
                Hardware = new Computer(null) {HDDEnabled = true};
                Hardware.Open();
            }
            catch (Exception e)
            {
                (Logger ?? LogManager.GetLogger(typeof(HardwareMonitor))).Error(e.Message);
            }
        }

        public override XmlNode GetAvailableListNode()
        {
            if (Hardware == null)
                return null;

            // The document is only an owner for creating elements; the returned root is never
            // appended to it.
            var allSensors = new XmlDocument();

            var root = allSensors.CreateElement("Hardware");

            foreach (var hardwareItem in Hardware.Hardware)
            {
                foreach (var sensor in hardwareItem.Sensors)
                {
                    var node = allSensors.CreateElement("Sensor");
                    SetAttrib(root, sensor, node);
                }
                // Only one level of sub-hardware is visited, and deeper nesting is not searched.
                foreach (var hwItem in hardwareItem.SubHardware)
                {
                    foreach (var sensor in hwItem.Sensors)
                    {
                        var node = allSensors.CreateElement("Sensor");
                        SetAttrib(root, sensor, node);
                    }
                }
            }

            // With hardware present but no sensors, an empty Hardware element is returned rather
            // than null.
            return root;
        }

        public override IThresholdSensor CreateNewSensor(string id)
        {
            var hwSensor = FindHardwareSensor(id);
            if (hwSensor != null)
            {
                // Container is copied from the monitor, so it is null unless Init ran on the
                // monitor before this call.
                var result = new HardwareSensor {OpenHwSensor = hwSensor, Container = Container};

                return result;
            }

            return null;
        }

        private ISensor FindHardwareSensor(string id)
        {
            if (Hardware == null)
                return null;

            foreach (var hardwareItem in Hardware.Hardware)
            {
                foreach (var sensor in hardwareItem.Sensors)
                {
                    // Matching is an exact, case-sensitive comparison of the identifier's string
                    // form, and the first hit wins.
                    if (sensor.Identifier.ToString() == id)
                        return sensor;
                }
                foreach (var hwItem in hardwareItem.SubHardware)
                {
                    foreach (var sensor in hwItem.Sensors)
                    {
                        if (sensor.Identifier.ToString() == id)
                            return sensor;
                    }
                }
            }

            return null;
        }

        private static void SetAttrib(XmlElement root, ISensor sensor, XmlElement node)
        {
            // Each Sensor element gets Name, Id and Type attributes; Id is the string later passed
            // back to CreateNewSensor.
            node.SetAttribute("Name", string.Empty, sensor.Name);
            node.SetAttribute("Id", string.Empty, sensor.Identifier.ToString());
            node.SetAttribute("Type", string.Empty, sensor.SensorType.ToString());

            root.AppendChild(node);
        }
    }
}
