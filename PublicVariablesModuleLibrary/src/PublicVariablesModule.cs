/*
 * Reads and writes a remote player's public variables over HTTP against the monitor's base URL.
 * Reading Variables fetches the full list and rebuilds it as variable elements with name and value
 * attributes. Assigning Variables parses that same shape and sends one set request per element.
 * Unity fills both dependency properties, and every member uses them.
 */
using System;
using System.Text;
using System.Xml.Linq;

using Unity;
using System.Web;

using ConfigModuleUtilsLibrary;

namespace PublicVariablesModuleLibrary
{
    public class PublicVariablesModule
    {

        [Dependency]
        public IPlayerLiveMonitor PlayerLiveMonitor { set; get; }

        [Dependency]
        public IHttpService HttpService { set; get; }

        public string Variables
        {
            get
            {
                // The tick count makes each request URL unique, so a cache cannot return an old
                // list.
                string url = String.Format("{0}publicvariables.xml?nocache={1}", PlayerLiveMonitor.BaseUrl, DateTime.Now.Ticks);
                string responseText = Encoding.UTF8.GetString(HttpService.RetrieveUri(new Uri(url)));

                XElement root = new XElement("variables");
                XElement variablesDoc = XElement.Parse(responseText);

                foreach (XElement variable in variablesDoc.Elements())
                {
                    XElement elem = new XElement("variable");
                    // A source element without a name attribute makes this line throw.
                    elem.Add(new XAttribute("name", variable.Attribute("name").Value));
                    elem.Add(new XAttribute("value", variable.Value));
                    root.Add(elem);
                }

                return root.ToString();
            }
            set
            {
                XElement variablesDoc = XElement.Parse(value);
                foreach (XElement e in variablesDoc.Elements())
                {
                    XAttribute xname  = e.Attribute("name");
                    XAttribute xvalue = e.Attribute("value");
                    // Elements missing either attribute are skipped without error.
                    if (xname != null && xvalue != null)
                    {
                        // SetVariableValue decodes this again, so the text it URL-encodes is the
                        // original value.
                        string encodedValue = HttpUtility.HtmlEncode(xvalue.Value);
                        SetVariableValue(xname.Value, encodedValue);
                    }
                }
            }
        }

        void SetVariableValue(string name, string value)
        {
            string decodedValue = HttpUtility.HtmlDecode(value);
            // UrlEncode writes spaces as plus signs; swapping them gives %20, so "a b" is sent as
            // "a%20b". The name goes into the URL unencoded.
            string encodedValue = HttpUtility.UrlEncode(decodedValue).Replace("+", "%20");

            string url = String.Format("{0}setpublicvariable.html?{1}={2}", PlayerLiveMonitor.BaseUrl, name, encodedValue);
            HttpService.RetrieveUri(new Uri(url));
        }

        public string GetVariableValue(string name)
        {
            string url = String.Format("{0}getpublicvariable.xml?varname={1}", PlayerLiveMonitor.BaseUrl, name);
            string responseText = Encoding.UTF8.GetString(HttpService.RetrieveUri(new Uri(url)));

            XElement response = XElement.Parse(responseText);

            // Returns the concatenated text of the whole response element.
            return response.Value;
        }


        public string DeleteVariable(string name)
        {
            string url = String.Format("{0}deletepublicvariable.html?varname={1}", PlayerLiveMonitor.BaseUrl, name);
            HttpService.RetrieveUri(new Uri(url));

            // Returns an empty string whatever the server answered.
            return "";
        }

    }
}
