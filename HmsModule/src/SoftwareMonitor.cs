/*
 * Builds software sensors through a SoftwareSensorFactory, which the constructor initializes so it
 * is ready before any sensor is created; each new sensor gets the monitor's Container.
 * SwSensorDefinition pairs a sensor type with its attributes and renders them as a Sensor element
 * with Name, Id and Type attributes for the available-sensor list.
 */
using System;
using System.Xml;

namespace HmsModule
{
    /// <summary>
    /// The player's software sensors, made by the SoftwareSensorFactory.
    /// </summary>
    public class SoftwareMonitor : MonitorBase
    {
        private readonly SoftwareSensorFactory Factory = new SoftwareSensorFactory();

        public SoftwareMonitor()
        {
            Factory.Init();
        }

        public override IThresholdSensor CreateNewSensor(string id)
        {
            return Factory.CreateNewSensor(id, Container);
        }

        public override XmlNode GetAvailableListNode()
        {
            return Factory.XmlDefinitionList(new XmlDocument());
        }
    }

    /// <summary>
    /// One kind of software sensor the factory offers.
    /// </summary>
    public class SwSensorDefinition
    {
        public Type SensorType { get; set; }
        public SensorAttributes Attribs { get; set; }

        public XmlNode Node(XmlDocument doc)
        {
            XmlElement node = doc.CreateElement("Sensor");
            node.SetAttribute("Name", Attribs.Name);
            node.SetAttribute("Id", Attribs.Id);
            node.SetAttribute("Type", Attribs.Type);
            return node;
        }
    }
}
