/*
 * Entry point that collects wizard pages, builds one WizardHost for them on first registration,
 * and shows that host either inside a caller's DockPanel or in a popup window. The host's
 * navigation and termination events are re-raised here, and Active tracks whether a run is in
 * progress. Callers must set UriMapper before the first RegisterPage call and WizardControls
 * before running. At least one page must also be registered first, since both run methods
 * dereference the host.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace JanusWizard
{
    public class JanusWizard : IJanusWizard
    {
        /// <summary>
        /// Keyed by the URI's original string, with the page title as the value; a URI registered
        /// twice keeps its first title here.
        /// </summary>
        private readonly Dictionary<string, string> pages = new Dictionary<string, string>();
        private WizardHost wizardHost;

        public bool Active { get; private set; }

        public bool Authenticated
        {
            get
            {
                // Reads false, and drops writes, until the first page registration creates the
                // host.
                return wizardHost != null && wizardHost.Authenticated;
            }
            set
            {
                if (wizardHost != null)
                    wizardHost.Authenticated = value;
            }
        }

        public IEnumerable<string> PageTitles
        {
            get
            {
                var pageTitles = new List<string>();
                foreach (var pageTitle in pages)
                {
                    pageTitles.Add(pageTitle.Value);
                }

                return pageTitles;
            }
        }

        public UriMapperBase UriMapper { get; set; }

        public IWizardControls WizardControls { get; set; }

        public void RegisterPage(string pageTitle, System.Uri uri)
        {
            if (UriMapper == null)
            {
                throw new System.Exception("JanusWizard.RegisterPage: UriMapper is null");
            }

            if (wizardHost == null)
            {
                // The host is created once, with the mapper that is current at the first
                // registration, so later changes to UriMapper do not reach it.
                wizardHost = new WizardHost(UriMapper);
                wizardHost.PageNavigated += wizardHost_PageNavigated;
                wizardHost.Terminated += wizardHost_Terminated;
            }

            wizardHost.RegisterPage(pageTitle, uri);

            if (!pages.ContainsKey(uri.OriginalString))
                pages.Add(uri.OriginalString, pageTitle);

        }

        public void RunAsHostedPage(DockPanel hostPanel)
        {
            wizardHost.WizardControls = WizardControls;

            Active = true;

            // Any existing children of the panel are removed, so the wizard host is its only
            // child.
            hostPanel.Children.Clear();
            hostPanel.Children.Add(wizardHost);

            wizardHost.Start();
        }

        public void RunAsPopup()
        {
            wizardHost.WizardControls = WizardControls;

            Active = true;

            var wizardPopup = new WizardPopup();
            wizardPopup.AddWizardHost(wizardHost);
            wizardPopup.Show();

            wizardHost.Start();
        }

        private void wizardHost_PageNavigated(object sender, NavigationEventArgs e)
        {
            OnPageNavigated(sender, e);
        }

        private void wizardHost_Terminated(object sender, System.EventArgs e)
        {
            OnTerminated(sender, e);
        }

        public event NavigatedEventHandler PageNavigated;

        protected void OnPageNavigated(object sender, NavigationEventArgs ea)
        {
            if (PageNavigated != null)
                PageNavigated(sender, ea);
        }

        public event System.EventHandler Terminated;

        protected void OnTerminated(object sender, System.EventArgs ea)
        {
            // Active is cleared before subscribers run, so a Terminated handler already sees the
            // wizard as inactive.
            Active = false;
            if (Terminated != null)
                Terminated(sender, ea);
        }
    }
}
