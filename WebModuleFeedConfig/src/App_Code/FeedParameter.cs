using System.Collections.Generic;

namespace WebModuleFeedConfig.App_Code
{
    /// <summary>
    /// A parameter of a feed's configuration. Advanced parameters are those the feed's form does not show; Options, when
    /// the form offers a choice, maps each value to its text.
    /// </summary>
    public class FeedParameter
    {
        public FeedParameter()
        {
            Options = new Dictionary<string, string>();
        }

        public string Name { get; set; }

        public string Value { get; set; }

        public string DefaultValue { get; set; }

        public bool IsAdvanced { get; set; }

        public Dictionary<string, string> Options { get; set; }
    }
}
