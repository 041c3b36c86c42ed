using System;
using System.Xml.Serialization;

namespace RMSClient.XMLStructs
{
	// XML <message>: a command the server has queued for this client; Data holds the command's XML payload as text
	[Serializable]
	[XmlRoot(ElementName = "message")]
	public class ClientMessage : RmsSerializable
	{
		[XmlElement("id")]
		public string Id { get; set; }

		[XmlElement("command")]
		public string Command { get; set; }

		[XmlElement("data")]
		public string Data { get; set; }
	}

	// XML <location>: the count of hot-list entries of a location
	[Serializable]
	[XmlRoot(ElementName = "location")]
	public class Location : RmsSerializable
	{
		[XmlElement("id")]
		public string Id { get; set; }

		[XmlElement("count")]
		public string Count { get; set; }
	}

	// XML <clientGateway>: this client as the server knows it
	[Serializable]
	[XmlRoot(ElementName = "clientGateway")]
	public class ClientGateway : RmsSerializable
	{
		[XmlElement("id")]
		public string Id { get; set; }

		[XmlElement("clientUId")]
		public string ClientUId { get; set; }

		[XmlElement("name")]
		public string Name { get; set; }

		[XmlElement("hostName")]
		public string HostName { get; set; }

		[XmlElement("ipAddress")]
		public string IpAddress { get; set; }

		[XmlElement("macAddress")]
		public string MacAddress { get; set; }

		[XmlElement("gateway")]
		public string Gateway { get; set; }

		[XmlElement("subnetMask")]
		public string SubnetMask { get; set; }

		/// <summary>
		/// Describes this machine; the id comes from the server.
		/// </summary>
		public ClientGateway()
		{
			ClientUId = RmsUtils.MacAddress("-");
			HostName = RmsUtils.HostName();
			IpAddress = RmsUtils.IpAddress();
			MacAddress = RmsUtils.MacAddress(":");
			Gateway = RmsUtils.Gateway();
			SubnetMask = RmsUtils.SubnetMask();
		}

		public void SetClientName(string name)
		{
			Name = name;
		}
	}
}
