/*
 * Keeps a list of software sensor definitions, each pairing a sensor class with an id, a display
 * name and a unit type. Init fills the list with five built-in sensors, and Register can add more.
 * The list is then used in three ways: written out under a "Software" XML element, searched by id,
 * or used to build a sensor by reflection, initialise it with a Unity container and return it as a
 * threshold sensor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Unity;
using RMSClient;

namespace HmsModule
{
    public class SoftwareSensorFactory
    {
        private readonly List<SwSensorDefinition> SensorDefinitions = new List<SwSensorDefinition>();

        public void Init()
        {
            Register(typeof(HandleCountSensor), "\\ProcessHandles", "Process Handle Count", "NUMBER");
            Register(typeof(MemoryUsageSensor), "\\ProcessMemory", "Process Memory Private Working Set (MB)", "DECIMAL");
            Register(typeof(TotalCpuUsage), "\\SystemCpuUsage", "System CPU Usage (%)", "DECIMAL");
            Register(typeof(PerformanceMonitorSensor), "\\PerformanceMonitorSensor", "Performance Monitor Sensor", "NONE");
            Register(typeof(TotalFreeHddSpace), "\\TotalFreeHDDSpace", "Available C: Drive Space (GB)", "DECIMAL");
        }

        public void Register(Type sensorType, string id, string name, string unittype)
        {
            var attribs = new SensorAttributes
            {
                Id = id,
                Name = name,
                Type = unittype
            };

            var def = new SwSensorDefinition
            {
                SensorType = sensorType,
                Attribs = attribs
            };

            // No duplicate check is made, so when two definitions share an id, both lookups below
            // find the one registered first.
            SensorDefinitions.Add(def);
        }

        public System.Xml.XmlNode XmlDefinitionList(System.Xml.XmlDocument doc)
        {
            var swDefinitionNode = doc.CreateElement("Software");

            // Each definition builds its own node, and the nodes are appended in registration
            // order.
            foreach (var node in SensorDefinitions.Select(swSensorDefinition => swSensorDefinition.Node(doc)))
            {
                swDefinitionNode.AppendChild(node);
            }

            return swDefinitionNode;
        }

        public SwSensorDefinition SensorExists(string id)
        {
            // Returns null when no definition's id matches.
            return SensorDefinitions.FirstOrDefault(sensor => RmsUtils.SameString(sensor.Attribs.Id, id));
        }

        public IThresholdSensor CreateNewSensor(string id, IUnityContainer container)
        {
            foreach (var def in SensorDefinitions)
            {
                // Both ids are lowercased before the ordinal compare, so "\\processhandles" finds
                // the "\\ProcessHandles" definition.
                if (String.CompareOrdinal(def.Attribs.Id.ToLower(), id.ToLower()) == 0)
                {
                    // The registered type needs a public parameterless constructor, must derive
                    // from SensorBase and must also implement IThresholdSensor, or these casts
                    // throw.
                    var sensor = (SensorBase)Activator.CreateInstance(def.SensorType);
                    sensor.Init(container);
                    return (IThresholdSensor)sensor;
                }
            }

            // Null signals that no definition has this id.
            return null;
        }
    }
}
