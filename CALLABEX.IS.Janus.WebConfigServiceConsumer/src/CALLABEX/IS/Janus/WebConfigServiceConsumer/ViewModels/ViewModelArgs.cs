using System;

namespace CALLABEX.IS.Janus.WebConfigServiceConsumer.ViewModels
{
    /// <summary>
    /// Tells the UI what kind of stuff to display while the view model is doing some
    /// process that is expected to take some time.
    /// </summary>
    public class BusyRequestArgs : EventArgs
    {
        public BusyRequestArgs(string busyMessage)
        {
            BusyMessage = busyMessage;
        }
        public string BusyMessage { get; private set; }
    }
    /// <summary>
    /// Carries the target address of a requested page navigation.
    /// </summary>
    public class NavigationRequestArgs : EventArgs
    {
        public NavigationRequestArgs(Uri uri)
        {
            Uri = uri;
        }
        public Uri Uri { get; private set; }
    }
}
