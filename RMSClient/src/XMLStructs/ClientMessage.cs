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

		/// <summary>
		/// Describes this machine; the id comes from the server.
		/// </summary>
		public ClientGateway()
		{
			ClientUId = RmsUtils.MacAddress("-");
		}

		public void SetClientName(string name)
		{
			Name = name;
		}
	}
}
