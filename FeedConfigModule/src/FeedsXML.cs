/*
 * Maps the xport server's catalogue XML for XmlSerializer: an XPortCatalogue root holds a Feeds
 * element, and each Feed child inside it carries text elements mapped to same-named fields.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace FeedConfigModule
{
    [XmlRoot("XPortCatalogue")]
    public class Feeds
    {
        /// <summary>
        /// XmlArray names the wrapper element; the items inside use the element name Feed, taken
        /// from the item type.
        /// </summary>
        [XmlArray("Feeds")]
        public List<Feed> DataFeeds { get; set; }
    }

    [XmlRoot("Feed")]
    public class Feed
    {
        [XmlElement("Type")]
        public string Type;
        [XmlElement("Name")]
        public string Name;
        [XmlElement("Identifier")]
        public string Identifier;
        [XmlElement("Description")]
        public string Description;
        [XmlElement("Url")]
        public string Url;
        [XmlElement("PreviewUrl")]
        public string PreviewUrl;
    }
}
