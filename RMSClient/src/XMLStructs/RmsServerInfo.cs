/*
 * Maps the server information XML response. Every field, including the enabled flags and the
 * minimum and maximum poll times, stays as raw text; nothing here parses or checks them.
 */
using System;
using System.Xml.Serialization;

namespace RMSClient.XMLStructs
{

    [Serializable]
    [XmlRoot("serverInfo")]
    public class RmsServerInfo: RmsSerializable
    {
        [XmlElement("applicationVersion")]
        public string ApplicationVersion { get; set; }
        [XmlElement("databaseVersion")]
        public string DatabaseVersion { get; set; }
        [XmlElement("rfidEnabled")]
        public string RfidEnabled { get; set; }
        [XmlElement("smtpEnabled")]
        public string SmtpEnabled { get; set; }
        [XmlElement("timesyncEnabled")]
        public string TimesyncEnabled { get; set; }
        [XmlElement("minPollTime")]
        public string MinPollTime { get; set; }
        [XmlElement("maxPollTime")]
        public string MaxPollTime { get; set; }

    }
}
