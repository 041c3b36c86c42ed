/*
 * Base class for monitors that turn an XML sensor configuration into a SensorGroup. Init must run
 * first, because it stores the Unity container and resolves the logger that the other methods use.
 * PopulateSensors reads a default check interval from the root element, then passes each child's
 * id to the subclass's CreateNewSensor. Sensors that populate and are enabled are kept, with the
 * sensor node's child elements added as thresholds. RegisterCheckIntervals later hands the enabled
 * sensors to the UpdateProcessor.
 */
using System.Linq;
using System.Xml;
using Unity;
using RMSClient;
using log4net;

namespace HmsModule
{
    public abstract class MonitorBase
    {
        public IUnityContainer Container;
        public ILog Logger;
        public SensorGroup SensorGroup = new SensorGroup();
        public abstract IThresholdSensor CreateNewSensor(string id);

        /// <summary>
        /// ParameterGenerator skips monitors that return true here when building player parameters.
        /// </summary>
        public virtual bool AutoPopulated()
        {
            return false;
        }

        public virtual void Init(IUnityContainer container)
        {
            Container = container;
            Logger = Container.Resolve<ILog>();
        }

        public virtual XmlNode GetAvailableListNode()
        {
            return null;
        }

        public virtual void PopulateSensors(XmlNode xml)
        {
            if (xml == null)
            {
                Logger.Error("No Sensors Available");
                return;
            }

            // The name is matched case-insensitively; if the attribute repeats, the last match
            // wins, and if it is absent the default stays empty.
            string defaultCheckInterval = string.Empty;
            if (xml.Attributes != null)
            {
                foreach (var attribute in xml.Attributes)
                {
                    var xmlAttribute = (XmlAttribute) attribute;
                    if (xmlAttribute.Name.ToLower() == "defaultcheckinterval")
                        defaultCheckInterval = xmlAttribute.Value;
                }
            }

            foreach (var node in xml.ChildNodes)
            {
                // Every child node is passed, but nodes with no attributes, such as text or
                // comments, are dropped in AddSensor.
                AddSensor(defaultCheckInterval, node);
            }
        }

        private void AddSensor(string defaultCheckInterval, object node)
        {
            var attribCollection = ((XmlNode) node).Attributes;
            if (attribCollection == null)
                return;

            var id = GetIdFromAttribs(attribCollection);
            // A node without an id attribute yields an empty string, which goes to CreateNewSensor
            // like any other id.
            var sens = CreateNewSensor(id);
            if (sens != null)
            {
                // Populate runs before the enabled check, so an enabled="false" attribute it
                // applies excludes the sensor. A sensor with any attribute that fails to load is
                // also dropped.
                if (sens.Populate(attribCollection, defaultCheckInterval) && sens.GetEnabled())
                {
                    SensorGroup.Sensors.Add(sens);

                    foreach (var threshold in ((XmlNode) node).ChildNodes)
                    {
                        var threshAttribCollection = ((XmlNode) threshold).Attributes;
                        if (threshAttribCollection != null)
                            sens.AddThreshold(threshAttribCollection);
                    }
                }
            }
            else
            {
                Logger.Error("Sensor Id not found. Ensure it exists in the available sensors file. Id:" + id);
            }
        }

        private string GetIdFromAttribs(XmlAttributeCollection attribs)
        {
            // Only the spellings id, Id and ID are accepted, checked in that order.
            var item = attribs.GetNamedItem("id") ?? attribs.GetNamedItem("Id");
            if (item == null)
                item = attribs.GetNamedItem("ID");

            var name = item;
            if (name == null)
                return string.Empty;
            return name.Value;
        }

        public IThresholdSensor FindById(string id)
        {
            // Returns the first matching threshold sensor, or null if none matches.
            return SensorGroup.Sensors.OfType<IThresholdSensor>().FirstOrDefault(thresholdSensor => thresholdSensor.Id.SameString(id));
        }

        public void RegisterCheckIntervals()
        {
            // This needs Container, so Init must have run; the enabled flag is checked again here.
            var prosr = Container.Resolve<UpdateProcessor>();
            foreach (var sensor in SensorGroup.Sensors.Where(sensor => sensor.GetEnabled()))
            {
                prosr.AddCheckTime(sensor);
            }
        }
    }
}
