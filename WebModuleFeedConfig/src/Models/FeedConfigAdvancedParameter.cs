/*
 * Holds one name/value parameter, tells listeners when its name, value or dirty flag changes, and
 * asks its owner to remove it through an event. Each setter raises PropertyChanged only when the
 * new value differs. Changing the value also sets the dirty flag, which only outside code can
 * clear. Delete removes nothing itself; it raises DeleteRequested for a subscriber to act on.
 */
using System;
using System.ComponentModel;


namespace WebModuleFeedConfig.Models
{
    public class FeedConfigAdvancedParameter : INotifyPropertyChanged
    {
        private bool isDirty;
        private string paramName;
        private string paramValue;

        public FeedConfigAdvancedParameter()
        {
        }

        /// <summary>
        /// Fields are set directly, so no events fire and IsDirty starts false.
        /// </summary>
        public FeedConfigAdvancedParameter(string paramName, string paramValue)
        {
            this.paramName = paramName;
            this.paramValue = paramValue;
        }

        public bool IsDirty
        {
            get
            {
                return this.isDirty;
            }
            set
            {
                if (value != this.isDirty)
                {
                    this.isDirty = value;
                    this.OnPropertyChanged("IsDirty");
                }
            }
        }

        public string ParamName
        {
            get
            {
                return this.paramName;
            }
            set
            {
                // Unlike ParamValue, a rename does not mark the parameter dirty.
                if (value != this.paramName)
                {
                    this.paramName = value;
                    this.OnPropertyChanged("ParamName");
                }
            }
        }

        public string ParamValue
        {
            get
            {
                return this.paramValue;
            }
            set
            {
                if (value != this.paramValue)
                {
                    this.paramValue = value;
                    // The dirty flag is set before ParamValue is announced, so listeners see
                    // IsDirty change first. IsDirty fires only on the first edit, since later
                    // edits leave it true.
                    this.IsDirty = true;
                    this.OnPropertyChanged("ParamValue");
                }
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion INotifyPropertyChanged Members

        #region Delete Requested Event

        public event EventHandler<FeedConfigParameterEventArgs> DeleteRequested;

        public void Delete()
        {
            // With no subscriber, the request is silently dropped.
            if (this.DeleteRequested != null)
            {
                this.DeleteRequested(this, new FeedConfigParameterEventArgs(this));
            }
        }

        #endregion Delete Requested Event

        #region NotificationMethods

        //Create the OnPropertyChanged method to raise the event
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion NotificationMethods

        /// <summary>
        /// Returns the name, which is null if the parameterless constructor was used and no name
        /// was set.
        /// </summary>
        public override string ToString()
        {
            return this.paramName;
        }
    }
}
