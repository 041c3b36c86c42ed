/*
 * Maps the <rmsconfig> settings file read by RmsConfigLoader. It holds the server URL, client name
 * and credentials that RmsCommands uses for every request, plus enable and time-sync flags and the
 * retry and heartbeat values the loader floors.
 */
using System;
using System.Xml.Serialization;

namespace RMSClient.XMLStructs
{
	[Serializable]
	[XmlRoot("rmsconfig")]
	public class RmsConfiguration : RmsSerializable
	{
		[XmlElement("enabled")]
		public bool Enabled { get; set; }

		[XmlElement("serverurl")]
		public string ServerUrl { get; set; }

		[XmlElement("clientname")]
		public string ClientName { get; set; }

		[XmlElement("username")]
		public string UserName { get; set; }

		[XmlElement("password")]
		public string Password { get; set; }

		[XmlElement("timesync")]
		public bool TimeSync { get; set; }

		[XmlElement("retryattemptcount")]
		public int RetryAttemptCount { get; set; }

		[XmlElement("retryintervalsecs")]
		public int RetryIntervalSecs { get; set; }

		[XmlElement("heatbeartintervalsecs")]
		public int HeatbeartInterval { get; set; }
	}
}
