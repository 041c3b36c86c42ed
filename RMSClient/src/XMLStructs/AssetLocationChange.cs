/*
 * XML shape of <assetLocationChange>, which names an asset by id and client key together with a
 * location id, all as strings.
 */
using System;
using System.Xml.Serialization;

namespace RMSClient.XMLStructs
{
	[Serializable]
	[XmlRoot(ElementName = "assetLocationChange")]
	public class AssetLocationChange : RmsSerializable
	{
		[XmlElement("assetId")]
		public string AssetId { get; set; }

		[XmlElement("assetClientKey")]
		public string ClientKey { get; set; }

		[XmlElement("locationId")]
		public string LocationId { get; set; }
	}
}
