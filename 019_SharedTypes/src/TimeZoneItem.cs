/*
 * Bindable time zone entry with a numeric bias, a display name and an id. Each setter raises
 * PropertyChanged under its own name only when the new value differs, so assigning the same value
 * again stays silent.
 */
using System.ComponentModel;
using System;

namespace SharedTypes
{
    public class TimeZoneItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Bias is a plain int, and nothing here fixes its unit or sign.
        /// </summary>
        private int bias;
        private string displayName;
        private string id;

        public int Bias
        {
            get
            {
                return bias;
            }
            set
            {
                if (value != bias)
                {
                    bias = value;
                    OnPropertyChanged("Bias");
                }
            }
        }

        public string DisplayName
        {
            get
            {
                return displayName;
            }
            set
            {
                if (value != displayName)
                {
                    displayName = value;
                    OnPropertyChanged("DisplayName");
                }
            }
        }

        public string Id
        {
            get
            {
                return id;
            }
            set
            {
                if (value != id)
                {
                    id = value;
                    OnPropertyChanged("Id");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Handlers run synchronously, before the setter that triggered them returns.
        /// </summary>
        private void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
