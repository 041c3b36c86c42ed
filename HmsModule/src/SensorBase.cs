/*
 * Base sensor state: RMS naming fields, an enabled flag, a check interval and a threshold list,
 * all loaded from XML attributes. Populate first applies the monitor's default interval, then
 * hands each attribute to Reflect.SetProperty with the prefix "Set", stopping at the first
 * failure. AddThreshold builds RmsThreshold objects the same way. Logger and Container come from
 * Init, and StateProcessor is resolved on first use and cached.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Unity;
using RMSClient;
using log4net;

namespace HmsModule
{
    public abstract class SensorBase : IRmsSensorParam
    {
        public IUnityContainer Container { get; set; }

        public string RmsName { get; set; }
        public string RmsParamType { get; set; }
        public string Description { get; set; }
        public string RmsKey { get; set; }
        public string RmsUnit { get; set; }
        public string Id { get; set; }
        public object LastValueToCross { get; set; }
        public ILog Logger;
        private StateProcessor Processor;
        private List<RmsThreshold> Rmsthresholds;
        private bool enabled = true;
        private TimeSpan checkInterval;
        private string DefaultCheckInterval = string.Empty;
        public abstract void Poll();

        public virtual bool PlayerAsset()
        {
            return true;
        }

        public void Init(IUnityContainer container)
        {
            Container = container;
            Logger = Container.Resolve<ILog>();
        }

        public StateProcessor StateProcessor()
        {
            // Resolved once on first call, then reused.
            return Processor ?? (Processor = Container.Resolve<StateProcessor>());
        }

        public void SetCheckInterval(string value)
        {
            // An empty value falls back to the default that Populate stored.
            if (string.IsNullOrEmpty(value))
            {
                value = DefaultCheckInterval;
            }

            try
            {
                // A null provider means the current culture; "00:00:30" gives 30 seconds, while a
                // bare "5" parses as 5 days.
                checkInterval = TimeSpan.Parse(value, null);

                // An interval under one second only triggers a warning and is kept.
                if (checkInterval.TotalSeconds < 1.0)
                {
                    Logger.Warn("Sensor Timespan too short:" + Id);
                }
            }
            catch (Exception e)
            {
                // Any parse failure, including an empty default, sets the interval to 10 minutes.
                checkInterval = new TimeSpan(0, 0, 10, 0);
                Logger.Warn("Sensor Check Exception, Defaulting. " + e.Message);
            }
        }

        public abstract object CurrentValue();

        public TimeSpan GetCheckInterval()
        {
            return checkInterval;
        }

        public void SetEnabled(string value)
        {
            bool ret = true;
            // Empty means enabled, while an unparseable value leaves the previous setting
            // unchanged.
            if (string.IsNullOrEmpty(value))
            {
                enabled = true;
                return;
            }

            if (bool.TryParse(value, out ret))
            {
                enabled = ret;
            }
        }

        public bool GetEnabled()
        {
            return enabled;
        }

        public List<RmsThreshold> RmsThresholds
        {
            // Created on first read; if the setter assigns null, the next read replaces it with an
            // empty list.
            get { return Rmsthresholds ?? (Rmsthresholds = new List<RmsThreshold>(0)); }
            set { Rmsthresholds = value; }
        }

        public virtual bool Populate(XmlAttributeCollection attribs, string defaultCheckInterval)
        {
            DefaultCheckInterval = defaultCheckInterval;
            // Applying the default first means a sensor with no interval attribute of its own
            // still gets one.
            SetCheckInterval(defaultCheckInterval);

            foreach (XmlAttribute attrib in attribs)
            {
                if (!Reflect.SetProperty(this, "Set", attrib.Name, attrib.Value))
                {
                    Logger.Error("Sensor Property Not load:" + attrib.Name);
                    // Attributes already applied stay set, but AddSensor discards the sensor when
                    // false is returned.
                    return false;
                }
            }
            return true;
        }

        public void AddThreshold(XmlAttributeCollection threshAttribs)
        {
            var RmsThresh = new RmsThreshold();

            foreach (XmlAttribute threshAttrib in threshAttribs)
            {
                if (!Reflect.SetProperty(RmsThresh, "Set", threshAttrib.Name, threshAttrib.Value))
                {
                    Logger.Error("Sensor Threshold Property Not load:" + threshAttrib.Name);
                    // A threshold with any attribute that fails to load is discarded entirely.
                    return;
                }
            }

            RmsThresholds.Add(RmsThresh);
        }
    }
}
