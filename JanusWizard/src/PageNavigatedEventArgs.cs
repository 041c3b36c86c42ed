/*
 * Carries which end of the page chain a navigation reached, along with the frame's navigation
 * arguments, which are null when a cached page is shown again.
 */
using System;
using System.Windows.Navigation;

namespace JanusWizard
{
    public class PageNavigatedEventArgs : EventArgs
    {
        public PageNavigatedEventArgs(PageBound pageBound, NavigationEventArgs navigationArgs)
        {
            PageBound = pageBound;
            NavigationArgs = navigationArgs;
        }

        public PageBound PageBound { get; private set; }

        public NavigationEventArgs NavigationArgs { get; private set; }
    }
}
