/*
 * Describes a selectable feed record, nested inside an outer class, holding id, name, type,
 * description, two links and a used flag. Its text form is the feed type.
 */
using SilverlightCoreClasses;

namespace WebModuleFeedConfig.Models
{
    public class SelectableXportFeed
    {
        public class SelectableXPortFeed : SelectableObject
        {

            public string FeedID { get; set; }
            public string FeedName { get; set; }
            public string FeedType { get; set; }
            public string Description { get; set; }
            public string Url { get; set; }
            public string PreviewUrl { get; set; }
            public bool Used { get; set; }

            public override string ToString()
            {
                return this.FeedType;
            }
        }
    }
}
