/*
 * Maps a message poll response. HotlistCounts and Messages are each read from a wrapper element
 * holding one child per item, and the heartbeat iterates both.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RMSClient.XMLStructs
{
    // XML <clientMessages>
    [Serializable]
    [XmlRoot("clientMessages")]
    public class RmsMessages: RmsSerializable
    {
        [XmlArray("hotlistCounts")]
        public List<Location> HotlistCounts { get; set; }
        [XmlArray("messages")]
        public List<ClientMessage> Messages { get; set; }
    }
}
