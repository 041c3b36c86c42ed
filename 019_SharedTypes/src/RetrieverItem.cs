/*
 * Bindable state for one retriever: status strings, polling settings, playlist details and last
 * run time, plus display text derived from them. Setters raise PropertyChanged only on a real
 * change. Some also raise it for the derived properties that read the same field, so bound views
 * refresh text such as StopStartText or Status2. The command methods do no work themselves. Each
 * raises a request event carrying this item, and the action is left to whatever code subscribed.
 * Items sort by name.
 */
using System;
using System.ComponentModel;
using System.Text;

namespace SharedTypes
{
    public class RetrieverItem : INotifyPropertyChanged, IComparable<RetrieverItem>
    {
        /// <summary>
        /// activeStatus holds a boolean as text; the derived properties compare it with the strings
        /// produced by true.ToString() and false.ToString().
        /// </summary>
        private string activeStatus;
        private bool authenticated;
        private string currentStatus;
        private string cursorName;
        private string feedbackText;
        private DateTime lastExecuteTime;
        private string name;
        private int playListMessageCount;
        private string playListName;
        private int pollingFrequency;
        private string templateDefinition;

        public string ActiveStatus
        {
            get
            {
                return activeStatus;
            }
            set
            {
                if (value != activeStatus)
                {
                    activeStatus = value;
                    OnPropertyChanged("ActiveStatus");
                    // StopStartText and AuthenticatedNotActive both read activeStatus, so their
                    // bindings are told to re-read as well.
                    OnPropertyChanged("StopStartText");
                    OnPropertyChanged("AuthenticatedNotActive");
                }
            }
        }

        public bool Authenticated
        {
            get
            {
                return authenticated;
            }
            set
            {
                if (value != authenticated)
                {
                    authenticated = value;
                    OnPropertyChanged("Authenticated");
                    OnPropertyChanged("AuthenticatedNotActive");
                }
            }
        }

        public bool AuthenticatedNotActive
        {
            get
            {
                // True only when the item is authenticated and activeStatus is exactly False;
                // null, or other text such as a lower-case false, gives false.
                return (authenticated == true && activeStatus == false.ToString());
            }
        }

        public string CurrentStatus
        {
            get
            {
                return currentStatus;
            }
            set
            {
                if (value != currentStatus)
                {
                    currentStatus = value;
                    OnPropertyChanged("CurrentStatus");
                    // Status2 and Status2IsOkay are derived from currentStatus, so they are
                    // notified here too.
                    OnPropertyChanged("Status2");
                    OnPropertyChanged("Status2IsOkay");
                }
            }
        }

        public string CursorName
        {
            get
            {
                return cursorName;
            }
            set
            {
                if (value != cursorName)
                {
                    cursorName = value;
                    OnPropertyChanged("CursorName");
                }
            }
        }

        public string FeedbackText
        {
            get
            {
                return feedbackText;
            }
            set
            {
                if (value != feedbackText)
                {
                    feedbackText = value;
                    OnPropertyChanged("FeedbackText");
                }
            }
        }

        public DateTime LastExecuteTime
        {
            get
            {
                return lastExecuteTime;
            }
            set
            {
                // DateTime equality compares ticks and ignores Kind, so a value that differs only
                // in Kind raises no notification.
                if (value != lastExecuteTime)
                {
                    lastExecuteTime = value;
                    OnPropertyChanged("LastExecuteTime");
                }
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                if (value != name)
                {
                    name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        public int PlayListMessageCount
        {
            get
            {
                return playListMessageCount;
            }
            set
            {
                if (value != playListMessageCount)
                {
                    playListMessageCount = value;
                    OnPropertyChanged("PlayListMessageCount");
                }
            }
        }

        public string PlayListName
        {
            get
            {
                return playListName;
            }
            set
            {
                if (value != playListName)
                {
                    playListName = value;
                    OnPropertyChanged("PlayListName");
                }
            }
        }

        public int PollingFrequency
        {
            get
            {
                return pollingFrequency;
            }
            set
            {
                if (value != pollingFrequency)
                {
                    pollingFrequency = value;
                    OnPropertyChanged("PollingFrequency");
                }
            }
        }

        /// <summary>
        /// Status1 also depends on the clock, and no setter here raises a change notification for
        /// it.
        /// </summary>
        public string Status1
        {
            get
            {
                return GetStatus1();
            }
        }

        public string Status2
        {
            get
            {
                return GetStatus2();
            }
        }

        public bool Status2IsOkay
        {
            get
            {
                // currentStatus must be non-null here; the test is a culture-sensitive prefix
                // match on Successfully.
                return (currentStatus.StartsWith("Successfully"));
            }
        }

        public string StopStartText
        {
            get
            {
                // An active retriever, with text True, offers Disable; any other value, including
                // null, offers Enable.
                if (activeStatus == true.ToString())
                {
                    return "Disable";
                }
                else
                {
                    return "Enable";
                }
            }
        }

        public string TemplateDefinition
        {
            get
            {
                return templateDefinition;
            }
            set
            {
                if (value != templateDefinition)
                {
                    templateDefinition = value;
                    OnPropertyChanged("TemplateDefinition");
                }
            }
        }

        /// <summary>
        /// Each request event passes this item both as the sender and inside
        /// RetrieverItemEventArgs.
        /// </summary>
        public delegate void RetrieverItemEventHandler(object sender, RetrieverItemEventArgs e);
        public event RetrieverItemEventHandler DeleteAllDataRequested;
        public event RetrieverItemEventHandler RefreshRequested;
        public event RetrieverItemEventHandler SetPollingFrequencyRequested;
        public event RetrieverItemEventHandler StopStartRequested;

        /// <summary>
        /// Uses culture-sensitive string comparison. This item's name must be non-null, and a null
        /// name on other sorts first.
        /// </summary>
        public int CompareTo(RetrieverItem other)
        {
            return name.CompareTo(other.Name);
        }

        /// <summary>
        /// Like Refresh, SetPollingFrequency and StopStart, this only raises its request event;
        /// with no subscribers the call does nothing.
        /// </summary>
        public void DeleteAllData()
        {
            if (DeleteAllDataRequested != null)
            {
                DeleteAllDataRequested(this, new RetrieverItemEventArgs(this));
            }
        }

        public void Refresh()
        {
            if (RefreshRequested != null)
            {
                RefreshRequested(this, new RetrieverItemEventArgs(this));
            }
        }

        public void SetPollingFrequency()
        {
            if (SetPollingFrequencyRequested != null)
            {
                SetPollingFrequencyRequested(this, new RetrieverItemEventArgs(this));
            }
        }

        public void StopStart()
        {
            if (StopStartRequested != null)
            {
                StopStartRequested(this, new RetrieverItemEventArgs(this));
            }
        }

        /// <summary>
        /// Adds an s unless part is exactly 1, and always ends with a space: 1 gives "1 day ",
        /// while 0 or 3 give "0 days " or "3 days ".
        /// </summary>
        private static string CheckPlural(int part, string suffix)
        {
            if (part == 1)
            {
                return part + " " + suffix + " ";
            }
            else
            {
                return part + " " + suffix + "s ";
            }
        }

        private string GetStatus1()
        {
            // Any time before the year 2000 counts as never run, including the default DateTime in
            // year 1.
            if (lastExecuteTime.Year < 2000)
            {
                return "This retriever has never been run";
            }
            var strReturn = new StringBuilder("Last executed: ");
            DateTime now = DateTime.Now;
            TimeSpan timeSpan = now.Subtract(lastExecuteTime);
            // A run less than one second ago shows 1 second. A gap of zero or less, meaning a time
            // at or after now, leaves only the label.
            if (timeSpan.TotalMilliseconds > 0 && timeSpan.TotalMilliseconds < 1000)
            {
                strReturn.Append(" (1 second ago)");
            }
            else if (timeSpan.TotalMilliseconds >= 1000)
            {
                // Example: 1 day, 2 hours, 0 minutes and 5.7 seconds gives (1 day 2 hours 5
                // seconds ago). Zero parts are skipped, and fractions of a second are dropped.
                strReturn.Append(" (");
                if (timeSpan.Days >= 1)
                {
                    strReturn.Append(CheckPlural(timeSpan.Days, "day"));
                }
                if (timeSpan.Hours >= 1)
                {
                    strReturn.Append(CheckPlural(timeSpan.Hours, "hour"));
                }
                if (timeSpan.Minutes >= 1)
                {
                    strReturn.Append(CheckPlural(timeSpan.Minutes, "minute"));
                }
                if (timeSpan.Seconds >= 1)
                {
                    strReturn.Append(CheckPlural(timeSpan.Seconds, "second"));
                }
                strReturn.Append("ago)");
            }
            return strReturn.ToString();
        }

        private string GetStatus2()
        {
            // A successful status is replaced by the message count, for example 3 gives "3
            // messages on the playlist".
            if (currentStatus.StartsWith("Successfully"))
            {
                return CheckPlural(playListMessageCount, "message") + "on the playlist";
            }
            // A status made only of whitespace counts as none; any other text is shown unchanged.
            if (currentStatus.Trim().Length == 0)
            {
                return "No status information is available";
            }
            return currentStatus;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }//eom
}
