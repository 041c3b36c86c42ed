/*
 * Reads and writes an RmsConfiguration as XML; Load turns any open or parse failure into null,
 * while Save returns false only for an empty file name.
 */
using System;
using System.IO;
using System.Xml.Serialization;
    
namespace RmsConfigModuleLibrary
{
    public class RmsConfigLoader
    {
        public static RmsConfiguration Load(string fileName)
        {
            var serializer = new XmlSerializer(typeof(RmsConfiguration));
            StreamReader reader = null;
            try { reader = new StreamReader(fileName); }
            catch (Exception) { return null; }

            RmsConfiguration config = null;
            try 
            { 
                    config = (RmsConfiguration)serializer.Deserialize(reader); 
            }
            catch (Exception) 
            { 
                    return null; 
            }
            finally 
            {
                // Also runs when parsing fails, so the file is closed before null is returned.
                if (reader != null) 
                    reader.Close(); 
            }
            return config;
        }

        public static bool Save(RmsConfiguration config, string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                return false;

            var serializer = new XmlSerializer(typeof(RmsConfiguration));
            // Open and serialization errors here reach the caller; the finally still closes the
            // writer.
            var writer = new StreamWriter(fileName);
            try
            {
                var ns = new XmlSerializerNamespaces();
                // Mapping an empty prefix to an empty namespace stops xsi and xsd declarations
                // being written on the root.
                ns.Add(string.Empty,string.Empty);
                
                serializer.Serialize(writer, config, ns);
            }
            finally { writer.Close(); }
            return true;
        }
    }
}
