/*
 * Declares the wizard contract: pages registered by title and Uri, run inside a host DockPanel or
 * as a popup, with events raised on page navigation and on termination.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace JanusWizard
{
    public interface IJanusWizard
    {
        bool Active { get; }

        bool Authenticated { get; set; }

        UriMapperBase UriMapper { get; set; }

        IEnumerable<string> PageTitles { get; }

        IWizardControls WizardControls { get; set; }

        void RegisterPage( string pageTitle, Uri uri );

        void RunAsHostedPage( DockPanel hostPanel );

        void RunAsPopup();

        event NavigatedEventHandler PageNavigated;

        event EventHandler Terminated;
    }
}
