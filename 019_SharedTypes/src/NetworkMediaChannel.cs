/*
 * Bindable description of a network media channel: a name, an IP string and a port. The
 * constructor starts both strings as empty rather than null. Each setter raises PropertyChanged
 * for its own property, and only when the value differs. IsEmpty is computed on demand and raises
 * no change notification of its own.
 */
using System.ComponentModel;
using System;

namespace SharedTypes
{
    public class NetworkMediaChannel : INotifyPropertyChanged
    {
        public NetworkMediaChannel()
        {
            channelName = string.Empty;
            ip = string.Empty;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private string channelName;
        public String ChannelName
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

        private string ip;
        /// <summary>
        /// The IP is stored as plain text, and nothing here checks its format.
        /// </summary>
        public String IP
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

        public bool IsEmpty
        {
            get
            {
                // The channel is empty only when the name, IP and port are all unset; setting just
                // the port, for example to 5000, makes it non-empty.
                return (string.IsNullOrEmpty(channelName) && string.IsNullOrEmpty(ip) && port == 0);
            }
        }

        private uint port;
        public uint Port
        {
            get
            {
                return port;
            }
            set
            {
                if (value != port)
                {
                    port = value;
                    OnPropertyChanged("Port");
                }
            }
        }
    }
}
