/*
 * Reads an XML feed catalogue whose root element is XPortCatalogue and holds a Feeds list of Feed
 * entries, each with type, name, identifier, description, URL and preview URL. LoadCatalog returns
 * null instead of throwing when the text can't be read or parsed. Two retriever name strings are
 * also kept here.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using System.Xml.Serialization;
using Unity;
using SharedTypes;

namespace FeedConfigModule
{
    [XmlRootAttribute("XPortCatalogue")]
    public class Feeds
    {
        /// <summary>
        /// Maps the Feeds element; each child element is read as a Feed.
        /// </summary>
        [XmlArray("Feeds")]
        public List<Feed> DataFeeds { get; set; }
    }

    [XmlRootAttribute("Feed")]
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

    public class WellKnownRetrievers
    {
        public const string XportRetrieverName = "Xport Handler";
        public const string RanmoreFlexDataRetrieverName = "FlexData Syndication";
    }

    public static class XportFeedLoader
    {
        /// <summary>
        /// A null data throws in the StringReader constructor, which is caught and gives null; any
        /// deserialization error also gives null, and the finally block closes the reader on both
        /// paths.
        /// </summary>
        public static Feeds LoadCatalog(string data)
        {
           var xmlserializer = new XmlSerializer(typeof(Feeds));

            StringReader reader;
            try
            {
                reader = new StringReader(data);

            }
            catch (Exception)
            {
                return null;
            }
            Feeds catalog = null;

            try
            {
                catalog = (Feeds)xmlserializer.Deserialize(reader);
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }
            return catalog;
        }    
    }
}
