/*
 * Defines the XML layout of the RMS settings file: a root rmsconfig element with one lowercase
 * child element per property, read and written by XmlSerializer. An absent element leaves its
 * property at the type default, such as false, null or 0.
 */
using System.Xml.Serialization;

namespace RmsConfigModuleLibrary
{
    [System.Serializable()]
    [XmlRoot(ElementName = "rmsconfig")]
    public class RmsConfiguration
    {
        [XmlElement(ElementName = "enabled")]
        public bool Enabled { get; set; }

        [XmlElement(ElementName = "serverurl")]
        public string ServerUrl { get; set; }

        [XmlElement(ElementName = "clientname")]
        public string ClientName { get; set; }

        [XmlElement(ElementName = "timesync")]
        public bool TimeSync { get; set; }

        [XmlElement(ElementName = "username")]
        public string UserName { get; set; }

        [XmlElement(ElementName = "password")]
        public string Password { get; set; }

        [XmlElement(ElementName = "retryattemptcount")]
        public int RetryAttemptCount { get; set; }

        [XmlElement(ElementName = "retryintervalsecs")]
        public int RetryIntervalSecs { get; set; }

        /// <summary>
        /// The file must contain the element name given here, not the property name.
        /// </summary>
        [XmlElement(ElementName = "heatbeartintervalsecs")]
        public int HeatbeartInterval { get; set; }
    }
}
