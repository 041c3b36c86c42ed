/*
 * Bindable language entry holding the display name, LCID and name as strings. Each setter raises
 * PropertyChanged with its own property name, and only when the value actually changes. Items sort
 * by display name.
 */
using System;
using System.ComponentModel;

namespace SharedTypes
{
    public class LanguageItem : INotifyPropertyChanged, IComparable<LanguageItem>
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private string displayName;
        public String DisplayName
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

        private string lcid;
        /// <summary>
        /// Here LCID is kept as text, unlike LanguageInfo, where it is an int.
        /// </summary>
        public String LCID
        {
            get
            {
                return lcid;
            }
            set
            {
                if (value != lcid)
                {
                    lcid = value;
                    OnPropertyChanged("LCID");
                }
            }
        }

        private string name;
        public String Name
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

        public int CompareTo(LanguageItem other)
        {
            // Uses culture-sensitive string comparison. This item's display name and other must
            // both be non-null. A null display name on other sorts before this item.
            return displayName.CompareTo(other.DisplayName);
        }
    }
}
