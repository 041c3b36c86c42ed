/*
 * Deserializes XML text or an XML file into an object of a given type with XmlSerializer. It
 * returns null when opening or parsing fails, so callers must check for null and cast the result.
 * Load and LoadNonStatic behave the same; one is static and the other needs an instance.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace RMSClient.XMLStructs
{
    public class RmsXmlLoader
    {
        public static object Load(string xml, Type objectType)
        {
            // The serializer is built outside the try, so a type XmlSerializer cannot handle
            // throws to the caller instead of returning null.
            XmlSerializer ser = new XmlSerializer(objectType);
            try
            {
                // A null xml string fails inside the try and also comes back as null.
                using (StringReader sr = new StringReader(xml))
                {
                    return ser.Deserialize(sr);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        public object LoadNonStatic(string xml, Type objectType)
        {
            XmlSerializer ser = new XmlSerializer(objectType);
            try
            {
                using (StringReader sr = new StringReader(xml))
                {
                    return ser.Deserialize(sr);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static object LoadFromFile(string fileName, Type objectType)
        {
            XmlSerializer ser = new XmlSerializer(objectType);
            StreamReader fs;
            try
            {
                // A file that cannot be opened returns null before any parsing.
                fs = new StreamReader(fileName);
            }
            catch (Exception)
            {
                return null;
            }
            try
            {
                return ser.Deserialize(fs);
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                // The reader is closed whether deserialization succeeds or not.
                if (fs != null)
                {
                    fs.Close();
                }
            }
        }
    }
}
