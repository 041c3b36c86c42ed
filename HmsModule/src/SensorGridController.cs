using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using HealthMonitoringService.Properties;
using log4net;
using Unity;

namespace HmsModule
{
    /// <summary>
    /// Owns the monitors, at their GridTypes index: hardware, software and display. Each is filled from its group of
    /// the sensor list file (Hardware, Software, Display) and its sensors are handed to the update processor.
    /// </summary>
    public class SensorGridController
    {
        private static readonly string[] GroupNames = { "Hardware", "Software", "Display" };

        public List<MonitorBase> Monitors = new List<MonitorBase>();

        /// <summary>
        /// How long the polling waits once the assets are registered: the sensor list's StartupDelay attribute.
        /// </summary>
        public TimeSpan StartupDelay { get; private set; }

        public void Init(IUnityContainer container, bool writeAvailableSensors)
        {
            ILog logger = container.Resolve<ILog>();
            Monitors.Add(new HardwareMonitor());
            Monitors.Add(new SoftwareMonitor());
            Monitors.Add(new DisplayMonitor());

            var sensorList = new XmlDocument();
            try
            {
                sensorList.Load(Settings.Default.MonitorConfigFile);
                string delay = sensorList.DocumentElement.GetAttribute("StartupDelay");
                StartupDelay = TimeSpan.Parse(delay.Length > 0 ? delay : "0");
            }
            catch (Exception ex)
            {
                logger.Error("Sensor list not loaded: " + ex.Message);
            }

            for (int i = 0; i < Monitors.Count; i++)
            {
                Monitors[i].Init(container);
                Monitors[i].PopulateSensors(sensorList.DocumentElement == null ? null : sensorList.DocumentElement.SelectSingleNode(GroupNames[i]));
                Monitors[i].RegisterCheckIntervals();
            }

            if (writeAvailableSensors)
            {
                WriteAvailableSensors(logger);
            }
        }

        /// <summary>
        /// The sensors each monitor can offer, for writing the sensor list.
        /// </summary>
        private void WriteAvailableSensors(ILog logger)
        {
            try
            {
                var available = new XmlDocument();
                available.AppendChild(available.CreateElement("AvailableSensors"));
                foreach (MonitorBase monitor in Monitors)
                {
                    XmlNode node = monitor.GetAvailableListNode();
                    if (node != null)
                    {
                        available.DocumentElement.AppendChild(available.ImportNode(node, true));
                    }
                }
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(Settings.Default.AvailableSensorsFile)));
                available.Save(Settings.Default.AvailableSensorsFile);
            }
            catch (Exception ex)
            {
                logger.Error("Available sensors not written: " + ex.Message);
            }
        }
    }
}
