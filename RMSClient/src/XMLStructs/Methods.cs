/*
 * Maps <methods> with unwrapped <method> children; RegisterControlMethods posts this type and
 * loads the reply as the same type.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RMSClient.XMLStructs
{
	[Serializable]
	[XmlRoot(ElementName = "methods")]
	public class Methods : RmsSerializable
	{
		[XmlElement("method")]
		public List<Method> AssetMethods { get; set; }

		public Methods()
		{
			AssetMethods = new List<Method>(0);
		}
	}
}
