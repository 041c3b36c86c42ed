using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RMSClient.XMLStructs
{
	[Serializable]
	[XmlRoot(ElementName = "parameters")]
	public class Parameters : RmsSerializable
	{
		[XmlElement("parameter")]
		public List<Parameter> ParameterList { get; set; }

		public Parameters()
		{
			// Starts empty so serialization never meets a null list.
			ParameterList = new List<Parameter>(0);
		}
	}
}
