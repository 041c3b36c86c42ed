/*
 * Maps <macroExecution>, whose repeated <methodExecution> children, with no wrapper element, fill
 * Methods.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RMSClient.XMLStructs
{
	[Serializable]
	[XmlRoot(ElementName = "macroExecution")]
	public class MacroExecuteResult : RmsSerializable
	{
		[XmlElement("methodExecution")]
		public List<MethodExecuteResult> Methods { get; set; }
	}
}
