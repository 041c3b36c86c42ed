using System.ComponentModel;

namespace SharedTypes
{
    /// <summary>
    /// Bindable channel address. A new instance has blank name and IP and port 0, so it starts out
    /// IsEmpty.
    /// </summary>
    public class NetworkMediaChannel : INotifyPropertyChanged
    {
        private string channelName;
        private string ip;
        private uint port;
        #region INotifyPropertyChanged Members
        /// <summary>
        /// NetworkMediaChannel constructor
        /// </summary>
        public NetworkMediaChannel()
        {
            // Empty strings are used instead of null. IsEmpty treats the two alike.
            channelName = string.Empty;
            ip = string.Empty;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion INotifyPropertyChanged Members
        #region INotifyPropertyChanged Members

        /// <summary>
        /// Gets or sets the channel name
        /// </summary>
        public string ChannelName
        {
            get
            {
                return channelName;
            }

            set
            {
                if (value != channelName)
                {
                    channelName = value;
                    OnPropertyChanged("ChannelName");
                }
            }
        }

        /// <summary>
        /// Gets or sets the IP address
        /// </summary>
        public string IP
        {
            get
            {
                return ip;
            }

            set
            {
                if (value != ip)
                {
                    ip = value;
                    OnPropertyChanged("IP");
                }
            }
        }
        
        /// <summary>
        /// Gets a value indicating whether the entire structure is empty
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // All three must be unset, and setting any one makes the channel non-empty.
                // IsEmpty is computed on each read and never announced through PropertyChanged.
                return string.IsNullOrEmpty(channelName) && string.IsNullOrEmpty(ip) && port == 0;
            }
        }

        /// <summary>
        /// Gets or sets the port the service is listening on
        /// </summary>
        public uint Port
        {
            get
            {
                return port;
            }

            set
            {
                // Port is unsigned, so no negative value can be stored. 0 counts as unset for
                // IsEmpty.
                if (value != port)
                {
                    port = value;
                    OnPropertyChanged("Port");
                }
            }
        }
        #endregion INotifyPropertyChanged Members
        /// <summary>
        /// Called when a peoperty has changed
        /// </summary>
        /// <param name="propertyName"></param>
        private void OnPropertyChanged(string propertyName)
        {
            // Raises the event only when a view is subscribed.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
