/*
 * Maps the <dateTime> reply read by SyncDateTime. Every field, including the DST flag and offset,
 * stays as raw text for the caller to parse.
 */
using System.Xml.Serialization;

namespace RMSClient.XMLStructs
{
	[XmlRoot(ElementName = "dateTime")]
	public class RmsDateTime : RmsSerializable
	{
		[XmlElement("value")]
		public string Value { get; set; }

		[XmlElement("dstOffset")]
		public string DstOffset { get; set; }

		[XmlElement("inDst")]
		public string InDst { get; set; }

		[XmlElement("timezone")]
		public string Timezone { get; set; }

		[XmlElement("utc")]
		public string Utc { get; set; }
	}
}
