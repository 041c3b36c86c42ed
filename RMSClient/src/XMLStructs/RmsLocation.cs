/*
 * Maps a location XML element onto a class for XmlSerializer, one property per child element.
 * Every value, including version, occupancy and the asset licence flag, is kept as raw text, so
 * any parsing into numbers, booleans or time zones falls to the caller.
 */
using System;
using System.Xml.Serialization;

namespace RMSClient.XMLStructs
{

    [Serializable]
    [XmlRoot("location")]
    public class RmsLocation: RmsSerializable
    {
        [XmlElement("id")]
        public string Id { get; set; }
        [XmlElement("version")]
        public string Version { get; set; }
        [XmlElement("name")]
        public string Name { get; set; }
        [XmlElement("phoneNumber")]
        public string PhoneNumber { get; set; }
        [XmlElement("owner")]
        public string Owner { get; set; }
        [XmlElement("timezone")]
        public string Timezone { get; set; }
        [XmlElement("occupancy")]
        public string Occupancy { get; set; }
        [XmlElement("prestigeName")]
        public string PrestigeName { get; set; }
        [XmlElement("assetLicensed")]
        public string AssetLicensed { get; set; }

    }
}
