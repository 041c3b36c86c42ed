using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace WebModuleFeedConfig.App_Code
{
    /// <summary>
    /// A feed's configuration, as the FeedConfig module keeps it:
    /// &lt;feed-config&gt;&lt;feed name=".."&gt;&lt;processing-instructions&gt;&lt;view feedform=".."/&gt;&lt;/processing-instructions&gt;
    /// &lt;parameter name=".."&gt;value&lt;/parameter&gt;..&lt;/feed&gt;&lt;/feed-config&gt;. FeedForm names the feed's form (its
    /// definition); the parameters the definition has no field for are advanced.
    /// </summary>
    public class FeedConfiguration
    {
        private static readonly XNamespace ConfigNamespace = "http://schemas.nordavo.com/feedconfig";
        private static readonly XNamespace FormNamespace = "http://schemas.nordavo.com/flexform";

        private FeedConfiguration()
        {
            Parameters = new Dictionary<string, FeedParameter>();
        }

        public FeedConfiguration(string configXml)
            : this()
        {
            XElement feed = XElement.Parse(configXml).Element(ConfigNamespace + "feed");
            Name = (string)feed.Attribute("name");
            FeedForm = (string)feed.Descendants(ConfigNamespace + "view").Select(view => view.Attribute("feedform")).FirstOrDefault();
            foreach (XElement parameter in feed.Elements(ConfigNamespace + "parameter"))
            {
                string name = (string)parameter.Attribute("name");
                Parameters[name] = new FeedParameter { Name = name, Value = parameter.Value, IsAdvanced = true };
            }
        }

        public string Name { get; set; }

        public string FeedForm { get; set; }

        public Dictionary<string, FeedParameter> Parameters { get; set; }

        /// <summary>
        /// A configuration named after the new feed, of the definition's form, with each field at its default value.
        /// </summary>
        public static FeedConfiguration DefaultConfigFromFeedDef(string definitionXml, string name)
        {
            var configuration = new FeedConfiguration { Name = name };
            configuration.readFeedDefinition(definitionXml);
            return configuration;
        }

        /// <summary>
        /// Takes the form's identifier, and each field as a parameter that is not advanced: its default value (the
        /// field's default element) and its choices (option elements, value attribute and text).
        /// </summary>
        public void readFeedDefinition(string definitionXml)
        {
            XElement form = XElement.Parse(definitionXml);
            FeedForm = (string)form.Element(FormNamespace + "identifier").Attribute("id");
            foreach (XElement field in form.Elements(FormNamespace + "field"))
            {
                string name = (string)field.Attribute("id");
                FeedParameter parameter;
                if (!Parameters.TryGetValue(name, out parameter))
                {
                    parameter = new FeedParameter { Name = name, Value = (string)field.Element(FormNamespace + "default") ?? string.Empty };
                    Parameters[name] = parameter;
                }
                parameter.IsAdvanced = false;
                parameter.DefaultValue = (string)field.Element(FormNamespace + "default");
                parameter.Options = field.Elements(FormNamespace + "option").ToDictionary(option => (string)option.Attribute("value"), option => option.Value);
            }
        }

        public XDocument ToXmlDocument()
        {
            return new XDocument(new XElement(ConfigNamespace + "feed-config",
                new XElement(ConfigNamespace + "feed", new XAttribute("name", Name),
                    new XElement(ConfigNamespace + "processing-instructions", new XElement(ConfigNamespace + "view", new XAttribute("feedform", FeedForm ?? string.Empty))),
                    Parameters.Values.Select(parameter => new XElement(ConfigNamespace + "parameter", new XAttribute("name", parameter.Name), parameter.Value ?? string.Empty)))));
        }
    }
}
