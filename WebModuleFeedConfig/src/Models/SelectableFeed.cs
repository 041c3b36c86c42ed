/*
 * Holds one feed's id, name and type as strings, each starting empty rather than null, alongside
 * what SelectableObject provides. The setters only store values and raise no change notification
 * here. ToString returns the type, so formatting a row as text shows its feed type, not its name.
 */
using SilverlightCoreClasses;

namespace WebModuleFeedConfig.Models
{
    // Row model for the configured-feeds list; adds FeedID / FeedName /
    // FeedType to SelectableObject.
    public class SelectableFeed : SelectableObject
    {
        public string FeedID
        {
            get
            {
                return _feedID;
            }
            set
            {
                if (_feedID != value)
                {

                    _feedID = value;
                }
            }
        }
        public string FeedName
        {
            get
            {
                return _feedName;
            }
            set
            {
                _feedName = value;
            }
        }

        public string FeedType
        {
            get
            {
                return _feedType;
            }
            set
            {
                if (_feedType != value)
                {

                    _feedType = value;
                }
            }
        }

        public override string ToString()
        {
            return _feedType;
        }

        private string _feedID = string.Empty;
        private string _feedName = string.Empty;
        private string _feedType = string.Empty;
    }
}
