using System.Xml;

namespace Updater.PsUtils
{
    /// <summary>
    /// Named access to the elements of an updater XML file. A name means the first element of
    /// that name in document order, so in the version file "Major" is that of the release that
    /// comes first (SetRelease moves Release there); others are reached through their parent.
    /// </summary>
    public abstract class UpdaterXmlBase
    {
        private readonly XmlDocument xmlDoc = new XmlDocument();

        protected XmlDocument XmlDoc
        {
            get { return xmlDoc; }
        }

        public XmlNode GetNode(string name)
        {
            return XmlDoc.GetElementsByTagName(name).Item(0);
        }

        /// <summary>An absent element reads as an empty string.</summary>
        public string GetNodeValue(string name)
        {
            XmlNode node = GetNode(name);
            return node != null ? node.InnerText : string.Empty;
        }

        public string GetNodeValue(string parent, string child)
        {
            XmlNode parentNode = GetNode(parent);
            XmlNode childNode = parentNode != null ? parentNode[child] : null;
            return childNode != null ? childNode.InnerText : string.Empty;
        }

        /// <summary>An absent element is added to the document element.</summary>
        public void SetNodeValue(string name, string value)
        {
            XmlNode node = GetNode(name) ?? XmlDoc.DocumentElement.AppendChild(XmlDoc.CreateElement(name));
            node.InnerText = value;
        }

        public string GetNodeAttribute(string name, string attribute)
        {
            XmlElement node = GetNode(name) as XmlElement;
            return node != null ? node.GetAttribute(attribute) : string.Empty;
        }

        /// <summary>Does nothing when the element is absent.</summary>
        public void SetNodeAttribute(string name, string attribute, string value)
        {
            XmlElement node = GetNode(name) as XmlElement;
            if (node != null)
            {
                node.SetAttribute(attribute, value);
            }
        }
    }
}
