/*
 * Serializable shapes of an asset's control methods in the RMS XML: a Method carries its
 * Arguments, and an Argument carries the Enumeration values it offers. Each constructor starts its
 * list empty, so code that builds one of these objects can add to the list without a null check.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RMSClient.XMLStructs
{
	// XML <method>: a control method of an asset
	[Serializable]
	[XmlRoot(ElementName = "method")]
	public class Method : RmsSerializable
	{
		[XmlElement("key")]
		public string Key { get; set; }

		[XmlElement("name")]
		public string Name { get; set; }

		[XmlElement("description")]
		public string Description { get; set; }

		[XmlArray("arguments")]
		[XmlArrayItem("argument")]
		public List<Argument> Arguments { get; set; }

		public Method()
		{
			Arguments = new List<Argument>(0);
		}
	}

	// XML <argument>: one argument of a control method
	[Serializable]
	[XmlRoot(ElementName = "argument")]
	public class Argument : RmsSerializable
	{
		[XmlElement("name")]
		public string Name { get; set; }

		[XmlElement("description")]
		public string Description { get; set; }

		/// <summary>
		/// DataType is an enum, so deserializing throws on a dataType text that ParameterDataType
		/// has no member for.
		/// </summary>
		[XmlElement("dataType")]
		public ParameterDataType DataType { get; set; }

		[XmlElement("defaultValue")]
		public string DefaultValue { get; set; }

		/// <summary>
		/// Ordinal, Min, Max and Step stay text exactly as the XML carries them; nothing here
		/// parses or compares them.
		/// </summary>
		[XmlElement("ordinal")]
		public string Ordinal { get; set; }

		[XmlElement("min")]
		public string Min { get; set; }

		[XmlElement("max")]
		public string Max { get; set; }

		[XmlElement("step")]
		public string Step { get; set; }

		[XmlArray("enumerations")]
		[XmlArrayItem("enumeration")]
		public List<Enumeration> Enumerations { get; set; }

		public Argument()
		{
			Enumerations = new List<Enumeration>(0);
		}
	}

	// XML <enumeration>: one value an enumeration argument offers
	[Serializable]
	[XmlRoot(ElementName = "enumeration")]
	public class Enumeration : RmsSerializable
	{
		[XmlElement("value")]
		public string Value { get; set; }

		[XmlElement("ordinal")]
		public string Ordinal { get; set; }
	}
}
