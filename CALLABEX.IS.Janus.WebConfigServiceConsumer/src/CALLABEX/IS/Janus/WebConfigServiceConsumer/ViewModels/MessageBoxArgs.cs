using System;
using System.Windows;

namespace CALLABEX.IS.Janus.WebConfigServiceConsumer.ViewModels
{
    /// <summary>
    /// A message a view model asks its page to show.
    /// </summary>
    public class MessageBoxArgs : EventArgs
    {
        public string Text { get; set; }

        public string Caption { get; set; }

        public MessageBoxButton Buttons { get; set; }
    }
}
