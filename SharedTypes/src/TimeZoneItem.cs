using System.ComponentModel;

namespace SharedTypes
{
    /// <summary>
    /// Bindable time zone entry. Each property raises PropertyChanged only when its value actually
    /// changes.
    /// </summary>
    public class TimeZoneItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Whole-hour bias; any int is accepted.
        /// </summary>
        private int bias;
        private string displayName;
        private string id;
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion INotifyPropertyChanged Members
        #region INotifyPropertyChanged Members

        /// <summary>
        /// Gets or sets the hour bias for this time zone setting
        /// </summary>
        public int Bias
        {
            get
            {
                return bias;
            }

            set
            {
                // Assigning the current value raises nothing, so bindings are not refreshed for a
                // no-op assignment.
                if (value != bias)
                {
                    bias = value;
                    OnPropertyChanged("Bias");
                }
            }
        }

        /// <summary>
        /// Gets or sets the text to show for this time zone setting
        /// </summary>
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

        /// <summary>
        /// Gets or sets the ID of this time zone
        /// </summary>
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
        #endregion

        /// <summary>
        /// Called when a property in this class has changed
        /// </summary>
        /// <param name="propertyName"></param>
        private void OnPropertyChanged(string propertyName)
        {
            // With no subscribers nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
