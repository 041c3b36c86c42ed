#region Using directives

using System;

using System.Reflection;
using System.Xml;

using System.Xml.Serialization;
using System.IO;

#endregion

namespace CALLABEX.IS.Janus.ConfigModuleManager
{
    /// <summary>
    /// PropertyReflectorSerializeableType class to enable reflection of serializable properties with XML serialization methods
    /// </summary>
    internal class PropertyReflectorSerializeableType : PropertyReflectorBase, IConfigModulePropertyReflector
    {
        #region IConfigModulePropertyReflector Members

        public void SetPropertyValueFromText(Object configModule, PropertyInfo prop, string newValueText)
        {
            // GetPropertyValueText returns an empty string for a null value, so that text cannot
            // be written back through this method.
            if (string.IsNullOrEmpty(newValueText))
            {
                throw new Exception("Cannot set serializable property to null");
            }

            // Reading uses the declared property type, but writing uses the runtime type. Text
            // from a derived instance may therefore not deserialize.
            XmlSerializer serializer = new XmlSerializer(prop.PropertyType);

            // Read the text without resolving DTDs or external entities
            XmlReaderSettings readerSettings = new XmlReaderSettings();
            // With Prohibit, a DOCTYPE in the text throws XmlException instead of being processed.
            readerSettings.DtdProcessing = DtdProcessing.Prohibit;
            readerSettings.XmlResolver = null;

            // Create an object of that type
            object serializedObject;
            using (XmlReader reader = XmlReader.Create(new StringReader(newValueText), readerSettings))
            {
                serializedObject = serializer.Deserialize(reader);
            }

            // Update the configured object
            prop.SetValue(configModule, serializedObject, null);

        }

        public string GetPropertyValueText(Object configModule)
        {
            // Write out the value as currently set
            if (_propObject == null)
            {
                return string.Empty;
            }

            XmlSerializer serializer = new XmlSerializer(_propObject.GetType());
            // writer options to suppress the namespace declarations
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;

            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            // An empty prefix and namespace stop the serializer adding its default xsi and xsd
            // declarations to the root element.
            ns.Add("", "");


            StringWriter textWriter = new StringWriter();
            // Disposing the writer flushes it. The text must be read only after this block, or it
            // may be incomplete.
            using (XmlWriter writer = XmlWriter.Create(textWriter, settings))
            {
                serializer.Serialize(writer, _propObject, ns);
            }
            return textWriter.ToString();
        }

        #endregion               
    }

}
