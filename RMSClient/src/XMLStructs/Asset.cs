/*
 * Maps the <asset> element exchanged with the server. The inherited ToString writes the
 * element-mapped properties as XML, and RegisterAsset loads the server's reply back into this
 * type. RmsCommands blanks Version and Location and strips them before sending, and sets
 * ClientGateway from the registered gateway.
 */
using System;
using System.Xml.Serialization;

namespace RMSClient.XMLStructs
{
	[Serializable]
	[XmlRoot(ElementName = "asset")]
	public class Asset : RmsSerializable
	{
		[XmlElement("id")]
		public string Id { get; set; }

		[XmlElement("version")]
		public string Version { get; set; }

		[XmlElement("clientGateway")]
		public string ClientGateway { get; set; }
		[XmlElement("clientKey")]
		public string ClientKey { get; set; }

		[XmlElement("name")]
		public string Name { get; set; }

		[XmlElement("location")]
		public string Location { get; set; }

		[XmlElement("globalKey")]
		public string GlobalKey { get; set; }

		[XmlElement("assetTypeKey")]
		public string AssetTypeKey { get; set; }

		[XmlElement("description")]
		public string Description  { get; set; }

		[XmlElement("serialNumber")]
		public string SerialNumber { get; set; }

		[XmlElement("manufacturerName")]
		public string ManufacturerName  { get; set; }

		[XmlElement("manufacturerUrl")]
		public string ManufacturerUrl { get; set; }

		[XmlElement("modelName")]
		public string ModelName  { get; set; }

		[XmlElement("modelUrl")]
		public string ModelUrl { get; set; }

		[XmlElement("firmwareVersion")]
		public string FirmwareVersion { get; set; }

		[XmlElement("moduleName")]
		public string ModuleName  { get; set; }

		[XmlElement("moduleVersion")]
		public string ModuleVersion { get; set; }

		/// <summary>
		/// XmlIgnore keeps these out of the asset XML; RmsCommands sends Metadata, parameters and
		/// methods to their own endpoints instead.
		/// </summary>
		[XmlIgnore]
		public MetadataValues Metadata;

		[XmlIgnore]
		public Parameters ParametersRegistered;
		
		[XmlIgnore]
		public Methods MethodsRegistered;
	}
}
