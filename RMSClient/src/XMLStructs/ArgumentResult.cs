/*
 * XML shape of one method argument in a server reply, written as <argument>, with data type,
 * ordinal and value all kept as text.
 */
using System;
using System.Xml.Serialization;

namespace RMSClient.XMLStructs
{
	[Serializable]
	[XmlType(TypeName = "argument")]
	public class ArgumentResult : RmsSerializable
	{
		[XmlElement("dataType")]
		public string DataType { get; set; }

		[XmlElement("ordinal")]
		public string Ordinal { get; set; }

		[XmlElement("value")]
		public string Value { get; set; }
	}
}
