/*
 * Turns catalogue XML text into a Feeds object with XmlSerializer, returning null instead of
 * throwing when the text can't be read or deserialized; SaveXportCatalogConfig stops on that null.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace FeedConfigModule
{
    static public class XportFeedLoader
    {
        static public Feeds LoadCatalog(string data)
        {
            var x = new XmlSerializer(typeof (Feeds));

            StringReader sr;
            // A null string makes the StringReader constructor throw, which ends here as null.
            try
            {
                sr = new StringReader(data);
            }
            catch (Exception)
            {
                return null;
            }

            Feeds issues = null;
            try
            {
                issues = (Feeds)x.Deserialize(sr);
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                if (sr != null)
                {
                    sr.Close();
                }
            }

            return issues;
        }
    }
}
