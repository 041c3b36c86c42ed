/*
 * Exposes one retriever's state to a data-bound view and turns view commands into events. Each
 * setter stores a changed value and raises PropertyChanged for that property and for the computed
 * properties that read it: ActiveStatus also refreshes StopStartText and AuthenticatedNotActive,
 * and CurrentStatus also refreshes Status2 and Status2IsOkay. Status1 and Status2 rebuild their
 * text on every read from lastExecuteTime, currentStatus and playListMessageCount. DeleteAllData,
 * Refresh, SetPollingFrequency and StopStart do no work themselves; each raises its event with
 * this item as sender and argument, leaving the action to subscribers.
 */
using System;
using System.ComponentModel;
using System.Text;

namespace SharedTypes
{
    public class RetrieverItem : INotifyPropertyChanged, IComparable<RetrieverItem>
    {
        /// <summary>
        /// Handles a request made for a retriever item
        /// </summary>
        public delegate void RetrieverItemEventHandler(Object sender, RetrieverItemEventArgs e);

        /// <summary>
        /// Holds text that is compared against "True" and "False", not a bool; any other value,
        /// including null, gives StopStartText "Enable" and makes AuthenticatedNotActive false.
        /// </summary>
        private string activeStatus;
        private bool authenticated;
        private string currentStatus;
        private string cursorName;
        private string feedbackText;
        /// <summary>
        /// The default DateTime.MinValue falls under the year-2000 test in GetStatus1, so an item
        /// never given a time reads as never run.
        /// </summary>
        private DateTime lastExecuteTime;
        private string name;
        private int playListMessageCount;
        private string playListName;
        private int pollingFrequency;
        private string templateDefinition;
        #region INotifyPropertyChanged Members

        /// <summary>
        /// Raised only through the command methods below, each with a fresh RetrieverItemEventArgs
        /// wrapping this item.
        /// </summary>
        public event RetrieverItemEventHandler DeleteAllDataRequested;

        public event PropertyChangedEventHandler PropertyChanged;

        public event RetrieverItemEventHandler RefreshRequested;

        public event RetrieverItemEventHandler SetPollingFrequencyRequested;

        public event RetrieverItemEventHandler StopStartRequested;

        public int CompareTo(RetrieverItem other)
        {
            // Orders by name using this item's field; requires this name and other to be non-null.
            return name.CompareTo(other.Name);
        }
        #endregion

        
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
                    // Computed properties have no setters, so their change must be announced here
                    // for bound views to re-read them.
                    OnPropertyChanged("ActiveStatus");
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
                    // AuthenticatedNotActive reads both authenticated and activeStatus, so both
                    // setters announce it.
                    OnPropertyChanged("AuthenticatedNotActive");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the retriever is authenticated and not active
        /// </summary>
        public bool AuthenticatedNotActive
        {
            get
            {
                // The exact, case-sensitive match means "false" or null counts as active here.
                return authenticated && activeStatus == "False";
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
                    // Status2 and Status2IsOkay both read currentStatus, so they are announced
                    // with it.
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

        /// <summary>
        /// Gets or sets the last time the retriever was called and executed
        /// </summary>
        public DateTime LastExecuteTime
        {
            get
            {
                return lastExecuteTime;
            }

            set
            {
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
        /// Status1 and Status2 are computed on each read; Status2 and Status2IsOkay are announced
        /// with CurrentStatus.
        /// </summary>
        public string Status1
        {
            get
            {
                // Computed against DateTime.Now at read time, so the elapsed text changes only
                // when a view reads it again.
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
                // Requires currentStatus to be non-null; it uses the same prefix test as the first
                // branch of GetStatus2.
                return currentStatus.StartsWith("Successfully");
            }
        }

        public string StopStartText
        {
            get
            {
                // Only the exact string "True" yields "Disable"; everything else offers "Enable".
                if (activeStatus == "True")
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
        /// Calls the event handler for the delete all data event
        /// </summary>
        public void DeleteAllData()
        {
            if (DeleteAllDataRequested != null)
            {
                // With no subscribers, the call does nothing.
                DeleteAllDataRequested(this, new RetrieverItemEventArgs(this));
            }
        }

        /// <summary>
        /// Calls the event handler for the refresh event
        /// </summary>
        public void Refresh()
        {
            if (RefreshRequested != null)
            {
                RefreshRequested(this, new RetrieverItemEventArgs(this));
            }
        }

        /// <summary>
        /// Does not change pollingFrequency; a subscriber must set PollingFrequency for the new
        /// value to show.
        /// </summary>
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
        /// Checks the number part and constructs the status information text accordingly
        /// </summary>
        /// <param name="part"></param>
        /// <param name="suffix"></param>
        /// <returns></returns>
        private static string CheckPlural(int part, string suffix)
        {
            if (part == 1)
            {
                return part + " " + suffix + " ";
            }

            // Returns the count, the word and a trailing space, adding "s" for every count except
            // 1, so pieces can be joined. For example, (1, "day") gives "1 day ", (3, "hour")
            // gives "3 hours " and (0, "message") gives "0 messages ".
            return part + " " + suffix + "s ";
        }

        /// <summary>
        /// Returns the first part of the status string
        /// </summary>
        /// <returns></returns>
        private string GetStatus1()
        {
            // Any time before year 2000, including the default, is treated as never run.
            if (lastExecuteTime.Year < 2000)
            {
                return "This retriever has never been run";
            }

            var builder = new StringBuilder("Last executed: ");
            DateTime current = DateTime.Now;
            TimeSpan diff = current.Subtract(lastExecuteTime);
            // A positive difference under one second is shown as one second. A zero or negative
            // difference, as with a future lastExecuteTime, appends nothing and leaves only "Last
            // executed: ".
            if (diff.TotalMilliseconds > 0 && diff.TotalMilliseconds < 1000)
            {
                builder.Append(" (1 second ago)");
            }
            else if (diff.TotalMilliseconds >= 1000)
            {
                builder.Append(" (");
                // Components equal to zero are skipped and fractional seconds are dropped. For
                // example, 1 day 2 hours 0 minutes 5.7 seconds gives "Last executed:  (1 day 2
                // hours 5 seconds ago)", and exactly 60000 ms gives " (1 minute ago)".
                if (diff.Days >= 1)
                {
                    builder.Append(CheckPlural(diff.Days, "day"));
                }

                if (diff.Hours >= 1)
                {
                    builder.Append(CheckPlural(diff.Hours, "hour"));
                }

                if (diff.Minutes >= 1)
                {
                    builder.Append(CheckPlural(diff.Minutes, "minute"));
                }

                if (diff.Seconds >= 1)
                {
                    builder.Append(CheckPlural(diff.Seconds, "second"));
                }

                builder.Append("ago)");
            }

            return builder.ToString();
        }

        /// <summary>
        /// Returns the second part of the status string
        /// </summary>
        /// <returns></returns>
        private string GetStatus2()
        {
            // On success, the status text is replaced by the playlist count. A count of 1 gives "1
            // message on the playlist" and a count of 4 gives "4 messages on the playlist". Both
            // checks require currentStatus to be non-null.
            if (currentStatus.StartsWith("Successfully"))
            {
                return CheckPlural(playListMessageCount, "message") + "on the playlist";
            }

            // An empty or whitespace-only status falls back to a fixed message.
            if (currentStatus.Trim().Length == 0)
            {
                return "No status information is available";
            }

            // Any other status text, such as an error message, is shown unchanged.
            return currentStatus;
        }

        private void OnPropertyChanged(string propertyName)
        {
            // The null check skips raising the event when nothing has subscribed.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
