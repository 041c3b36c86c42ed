/*
 * Holds one language's display name, LCID and name as strings for data binding. Each setter raises
 * PropertyChanged with that property's name, but only when the new value differs. CompareTo orders
 * items by display name, so a sorted list shows them alphabetically by what the user sees.
 */
using System;
using System.ComponentModel;

namespace SharedTypes
{
    public class LanguageItem : INotifyPropertyChanged, IComparable<LanguageItem>
    {
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        public int CompareTo(LanguageItem other)
        {
            // Calls CompareTo on this item's own field, so this DisplayName must not be null and
            // other must not be null; string.CompareTo compares using the current culture.
            return displayName.CompareTo(other.DisplayName);
        }
        #endregion

        private string displayName;
        private string lcid;
        private string name;

        public string DisplayName
        {
            get
            {
                return displayName;
            }

            set
            {
                // The setter compares before assigning, so setting the same value raises no event;
                // string != compares content, not reference.
                if (value != displayName)
                {
                    displayName = value;
                    OnPropertyChanged("DisplayName");
                }
            }
        }

        public string LCID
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
