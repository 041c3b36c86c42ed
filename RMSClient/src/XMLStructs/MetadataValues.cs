/*
 * Maps <metadataValues> with repeated, unwrapped <metadataValue> children. The constructor starts
 * the list empty, so it is never null after construction.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RMSClient.XMLStructs
{
	[Serializable]
	[XmlRoot(ElementName = "metadataValues")]
	public class MetadataValues : RmsSerializable
	{
		[XmlElement("metadataValue")]
		public List<MetadataValue> Metadatavalues { get; set; }

		public MetadataValues()
		{
			Metadatavalues = new List<MetadataValue>(0);
		}
	}
}
