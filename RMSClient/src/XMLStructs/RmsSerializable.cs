using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace RMSClient.XMLStructs
{
	/// <summary>
	/// Class designed to provide a default ToString implementation that serializes the object to a xml string
	/// </summary>
	public class RmsSerializable
	{
		public override string ToString()
		{
			try
			{
				var nspace = new XmlSerializerNamespaces();
				// Registering the empty prefix against the empty namespace keeps the serializer
				// from emitting the default xsi and xsd namespace declarations on the root.
				nspace.Add(string.Empty, string.Empty);

				var ser = new XmlSerializer(GetType());
				using (var memoryStream = new MemoryStream())
				{
					var settings = new XmlWriterSettings { Encoding = new UTF8Encoding(false) };
					using (var xmlTextWriter = XmlWriter.Create(memoryStream, settings))
					{
						ser.Serialize(xmlTextWriter, this, nspace);
					}

					// The bytes are decoded as UTF-8 to match the writer settings, so the XML
					// declaration and the content agree on encoding.
					return Encoding.UTF8.GetString(memoryStream.ToArray());
				}

			}
			catch (Exception)
			{
				// Any serialization failure yields an empty string, which SetBody treats as no
				// body at all.
				return string.Empty;
			}
		}
	}
}
