using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RMSClient.XMLStructs
{
	// XML <parameter>: a monitored value of an asset, with its thresholds
	[Serializable]
	[XmlRoot(ElementName = "parameter")]
	public class Parameter : RmsSerializable
	{
		[XmlElement("key")]
		public string Key { get; set; }

		[XmlElement("name")]
		public string Name { get; set; }

		[XmlElement("description")]
		public string Description { get; set; }

		/// <summary>
		/// ParameterType and DataType are enums, so a value either enum lacks makes deserializing
		/// throw.
		/// </summary>
		[XmlElement("parameterType")]
		public ParameterType ParameterType { get; set; }

		[XmlElement("dataType")]
		public ParameterDataType DataType { get; set; }

		[XmlElement("units")]
		public string Units { get; set; }

		[XmlElement("stockParameter")]
		public string StockParameter { get; set; }

		/// <summary>
		/// AllowReset, like the Threshold flags Enabled, Delayed, NotifyOnTrip and NotifyOnRestore,
		/// is a string, so any text passes through as it is rather than being limited to true or
		/// false.
		/// </summary>
		[XmlElement("allowReset")]
		public string AllowReset { get; set; }

		/// <summary>
		/// The values of an enumeration parameter, separated by '|'.
		/// </summary>
		[XmlElement("enumeration")]
		public string Enumeration { get; set; }

		[XmlElement("value")]
		public string Value { get; set; }

		/// <summary>
		/// Despite its name, this list holds the parameter's Threshold entries, written inside
		/// &lt;thresholds&gt; as &lt;threshold&gt; elements.
		/// </summary>
		[XmlArray("thresholds")]
		[XmlArrayItem("threshold")]
		public List<Threshold> ParameterList { get; set; }

		public Parameter()
		{
			ParameterList = new List<Threshold>(0);
		}
	}

	// XML <threshold>: a limit of a parameter that trips a status
	[Serializable]
	[XmlRoot(ElementName = "threshold")]
	public class Threshold : RmsSerializable
	{
		[XmlElement("name")]
		public string Name { get; set; }

		[XmlElement("enabled")]
		public string Enabled { get; set; }

		[XmlElement("compareOperator")]
		public ParameterThresholdCompareOperator CompareOperator { get; set; }

		[XmlElement("value")]
		public string Value { get; set; }

		[XmlElement("statusTypeKey")]
		public string StatusTypeKey { get; set; }

		[XmlElement("delayed")]
		public string Delayed { get; set; }

		[XmlElement("delayInterval")]
		public string DelayInterval { get; set; }

		[XmlElement("notifyOnTrip")]
		public string NotifyOnTrip { get; set; }

		[XmlElement("notifyOnRestore")]
		public string NotifyOnRestore { get; set; }
	}

	// XML <parameterValue>: a new value of a parameter
	[Serializable]
	[XmlRoot(ElementName = "parameterValue")]
	public class ParameterValue : RmsSerializable
	{
		[XmlElement("key")]
		public string Key { get; set; }

		[XmlElement("value")]
		public string Value { get; set; }

		[XmlElement("operator")]
		public ParameterValueOperator Operator { get; set; }
	}

	// XML <parameter>: the server's answer to a value update
	[Serializable]
	[XmlRoot(ElementName = "parameter")]
	public class ParameterUpdateResult : RmsSerializable
	{
	}

	// XML <metadataValue>: one descriptive value of an asset
	[Serializable]
	[XmlRoot(ElementName = "metadataValue")]
	public class MetadataValue : RmsSerializable
	{
		[XmlElement("key")]
		public string Key { get; set; }

		[XmlElement("name")]
		public string Name { get; set; }

		[XmlElement("value")]
		public string Value { get; set; }

		/// <summary>
		/// The property name differs from the element: it reads and writes &lt;dataType&gt;, kept
		/// as text, unlike the enum DataType of Parameter and Argument.
		/// </summary>
		[XmlElement("dataType")]
		public string MetadataDataType { get; set; }

		[XmlElement("readonly")]
		public string Readonly { get; set; }

		[XmlElement("hyperlinkUrlValue")]
		public string HyperlinkUrlValue { get; set; }

		[XmlElement("hyperlinkNameValue")]
		public string HyperlinkNameValue { get; set; }
	}
}
