/*
 * Shows a WizardHost inside a ChildWindow and ties their lifetimes together: the host's close
 * request closes the window, and any window close terminates the host.
 */
using System;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace JanusWizard
{
    public partial class WizardPopup : ChildWindow
    {
        WizardHost wizardHost;

        public WizardPopup()
        {
            InitializeComponent();
            Closed += ChildWindow_Closed;
        }

        public void AddWizardHost( WizardHost wizardHost )
        {
            this.wizardHost = wizardHost;
            // Clearing first keeps only this host in the panel if the method is called again.
            this.HostPanel.Children.Clear();
            this.HostPanel.Children.Add( this.wizardHost );
            this.wizardHost.CloseRequested += wizardHost_CloseRequested;
        }

        private void ChildWindow_Closed( object sender, EventArgs e )
        {
            // Null when the window closes before AddWizardHost was called.
            if( wizardHost != null )
            {
                wizardHost.Terminate();
            }
        }

        void wizardHost_CloseRequested( object sender, EventArgs e )
        {
            this.Close();
        }
    }
}
