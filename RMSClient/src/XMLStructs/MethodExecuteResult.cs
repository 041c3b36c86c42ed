/*
 * Maps <methodExecution>: the method key that was run on an asset, named by id and client key,
 * with its arguments.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RMSClient.XMLStructs
{
	[Serializable]
	[XmlRoot(ElementName = "methodExecution")]
	public class MethodExecuteResult : RmsSerializable
	{
		[XmlElement("assetId")]
		public string AssetId { get; set; }

		[XmlElement("assetClientKey")]
		public string ClientKey { get; set; }

		[XmlElement("methodKey")]
		public string MethodKey { get; set; }

		/// <summary>
		/// XmlArray puts the arguments inside one &lt;arguments&gt; wrapper, unlike the unwrapped
		/// lists in the other types. Each item is an &lt;argument&gt;, the name ArgumentResult's
		/// XmlType gives.
		/// </summary>
		[XmlArray("arguments")]
		public List<ArgumentResult> Arguments { get; set; }

		public MethodExecuteResult()
		{
			Arguments = new List<ArgumentResult>(0);
		}
	}
}
