using System;
using System.ComponentModel;

namespace WebModuleFeedConfig.Models
{
    /// <summary>
    /// The advanced parameters of a feed as an editable list: a parameter is added empty, and a parameter asking to be
    /// deleted is taken out; DeleteRequested then names the parameter to show in its place, if any is left.
    /// </summary>
    public class AdvancedPropertiesViewModel : INotifyPropertyChanged
    {
        private FeedConfigAdvancedParameterList parameters = new FeedConfigAdvancedParameterList();

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<FeedConfigParameterEventArgs> NewParameterAdded;

        public event EventHandler<FeedConfigParameterEventArgs> DeleteRequested;

        public FeedConfigAdvancedParameterList Parameters
        {
            get
            {
                return parameters;
            }
            set
            {
                parameters = value ?? new FeedConfigAdvancedParameterList();
                foreach (var parameter in parameters)
                {
                    parameter.DeleteRequested += ParameterDeleteRequested;
                }
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Parameters"));
                }
            }
        }

        public void AddParameter()
        {
            var parameter = new FeedConfigAdvancedParameter(string.Empty, string.Empty);
            parameter.DeleteRequested += ParameterDeleteRequested;
            parameters.Add(parameter);
            if (NewParameterAdded != null)
            {
                NewParameterAdded(this, new FeedConfigParameterEventArgs(parameter));
            }
        }

        private void ParameterDeleteRequested(object sender, FeedConfigParameterEventArgs e)
        {
            int index = parameters.IndexOf(e.Parameter);
            parameters.Remove(e.Parameter);
            var next = parameters.Count == 0 ? null : parameters[Math.Min(index, parameters.Count - 1)];
            if (DeleteRequested != null)
            {
                DeleteRequested(this, new FeedConfigParameterEventArgs(next));
            }
        }
    }
}
