/*
 * Hosts the application's content frame and coordinates navigation, the side menu and the
 * configuration wizard. The constructor connects it to AppModel's menu navigation requests and to
 * the events of MainPageViewModel, and Instance_OnMenuNavigationRequired turns those requests into
 * ContentFrame.Navigate calls. ContentFrame_Navigating records the first requested URI and cancels
 * every navigation until the menu mapper has entries. ContentFrame_Navigated fills each loaded
 * page from its menu entry, selects the matching menu item and, on first run, starts the wizard
 * inside a page whose type name begins with "Wizard". When the wizard terminates,
 * wizard_Terminated restores the authentication state and returns to the last remembered page.
 */
using System;
using System.Windows.Controls;
using System.Windows.Navigation;
using JanusWizard;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.wsWebConfigService;
using Unity;
using System.Windows;
using JanusViews;
using System.Windows.Media;
using JanusViewModels;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.ViewModels;
using CALLABEX.IS.Janus.WebConfigServiceConsumer;
using CALLABEX.IS.Janus.WebConfigConsole.Views;
using CALLABEX.IS.Janus.WebConfigConsole.App_Code;

namespace CALLABEX.IS.Janus.WebConfigConsole
{
    public partial class MainPage : CALLABEX.IS.Janus.WebConfigServiceConsumer.Pages.BasePage
    {
        #region data members
        private readonly MainPageViewModel viewModel;
        /// <summary>
        /// Resolved anew from the Unity container on each RunWizard call and kept after
        /// termination, which is why ViewModel_AuthenticatedChanged also checks Active.
        /// </summary>
        private IJanusWizard wizard;
        /// <summary>
        /// True when the wizard runs as a popup rather than inside a host page; wizard_Terminated
        /// reads it to decide whether to clear authentication.
        /// </summary>
        private bool isWizardPopup;
        /// <summary>
        /// Set when the user asked for the wizard through the view model rather than it starting on
        /// first run; cleared again in wizard_Terminated.
        /// </summary>
        private bool isWizardOnDemand;
        /// <summary>
        /// Friendly URI of the last non-wizard page shown, and the page wizard_Terminated returns
        /// to; null until the first such page has navigated.
        /// </summary>
        private Uri currentUri;
        /// <summary>
        /// Friendly URI of the very first navigation request, such as the page the browser loaded
        /// on; used in place of currentUri while that is still null.
        /// </summary>
        private Uri refreshUri;
        /// <summary>
        /// Friendly URI of the hidden menu entry most recently appended to the menu, so repeated
        /// navigations to it do not append it again.
        /// </summary>
        private string tempVisibleUri;

        private readonly SolidColorBrush STATUS_GREEN = new SolidColorBrush(Colors.Green);
        private readonly SolidColorBrush STATUS_RED = new SolidColorBrush(Colors.Red);
        #endregion data members

        #region constructor
        public MainPage()
        {
            InitializeComponent();
            AppModel.Instance.OnMenuNavigationRequired += new Action<Uri>(Instance_OnMenuNavigationRequired);
            // The frame resolves friendly URIs through the shared menu mapper, which stays empty
            // until the menu arrives; ContentFrame_Navigating cancels navigations until then.
            ContentFrame.UseUriMapper(AppModel.Instance.MainMenu.Mapper);
            viewModel = new MainPageViewModel();
            viewModel.AuthenticatedChanged += new EventHandler(ViewModel_AuthenticatedChanged);
            viewModel.WizardRequested += new EventHandler(viewModel_WizardRequested);
            viewModel.NetworkStatusChanged += new EventHandler(NetworkStatusChanged);
            viewModel.IsFirstRun = true; // wizard is executed by default
            DataContext = viewModel;
            // Evaluates the network state once at construction rather than waiting for the first
            // change event.
            viewModel.DoActionNetworkStatusChanged(this, EventArgs.Empty);
        }
        #endregion constructor

        #region methods
        private void NetworkStatusChanged(object sender, EventArgs e)
        {
            // Offline shows a red icon and logs the user out; online collapses the icon, so the
            // green brush is set but never seen.
            NetworkStatusIcon.Fill = viewModel.IsNetworkAvailable ? STATUS_GREEN : STATUS_RED;
            NetworkStatusIcon.Visibility = viewModel.IsNetworkAvailable ? Visibility.Collapsed : Visibility.Visible;
            if (!viewModel.IsNetworkAvailable)
            {
                viewModel.DoActionLogout();
            }
        }

        private static ConfigUriMapper BuildConfigUriMapper()
        {
            var res = new ConfigUriMapper();

            foreach (var mi in AppModel.Instance.MainMenu.Items)
            {
                res.AddUriMap(mi.FriendlyUri, mi.UriMap);
            }

            return res;
        }

        /// <summary>
        /// Also attached to wizard.PageNavigated in RunWizard, so wizard pages get the same icon,
        /// title and menu handling as ordinary pages.
        /// </summary>
        private void ContentFrame_Navigated(object sender, NavigationEventArgs e)
        {
            if (e != null && e.Content != null)
            {
                if (e.Content is CALLABEX.IS.Janus.WebConfigServiceConsumer.Pages.BasePage)
                {
                    (e.Content as CALLABEX.IS.Janus.WebConfigServiceConsumer.Pages.BasePage).IsWizard = viewModel.IsWizard;
                    var pageViewModel = (e.Content as CALLABEX.IS.Janus.WebConfigServiceConsumer.Pages.BasePage).DataContext as BasePageViewModel;

                    if (pageViewModel != null)
                    {
                        // Controls are hidden only while the reconnect view is shown; any other
                        // page with a view model shows them again.
                        this.viewModel.HideControls = e.Content is ReconnectView;

                        // Pages without a menu entry keep their defaults and get no navigation
                        // handlers and no menu selection.
                        var menuEntry = AppModel.Instance.MainMenu.FindByFriendlyUri(FrameUriMapping.FriendlyUri(e.Uri).ToString());

                        if (menuEntry != null)
                        {
                            pageViewModel.IconUri = menuEntry.LargeIconUri;
                            pageViewModel.PageTitle = menuEntry.PageTitle;
                            pageViewModel.CurrentUserName = AppModel.Instance.User.AuthUserName;
                            // Page requests either leave the application through the browser
                            // window or navigate this frame, depending on which event the page
                            // raises.
                            pageViewModel.NavigationRequested += MainPage_NavigationRequested;
                            pageViewModel.ContentFrameNavigationRequested += MainPage_ContentFrameNavigationRequested;
                            if (!this.viewModel.IsWizard)
                            {
                                foreach (MainMenuItem mmi in this.viewModel.MainMenu.Items)
                                {
                                    // Until the first non-wizard page has been recorded, the item
                                    // matching refreshUri is selected instead of the one matching
                                    // e.Uri.
                                    if (currentUri != null)
                                    {
                                        if (mmi.MenuEntryModel.FriendlyUri == FrameUriMapping.FriendlyUri(e.Uri).ToString())
                                        {
                                            mmi.Selected = true;
                                            break;
                                        }
                                    }
                                    else if (mmi.MenuEntryModel.FriendlyUri == refreshUri.ToString())
                                    {
                                        mmi.Selected = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                // calling "BuildUp" to allow property injection and service location passing it to the view
                AppModel.Instance.Unity.BuildUp(e.Content.GetType(), e.Content);

                // This check runs even when the page has no menu entry: the page type name alone
                // decides whether the wizard starts.
                if (viewModel.IsFirstRun && e.Content.GetType().Name.StartsWith("Wizard"))
                {
                    RunWizard((CALLABEX.IS.Janus.WebConfigServiceConsumer.Pages.BasePage)e.Content);
                }
                else if (!viewModel.IsWizard)
                {
                    // The first value recorded is refreshUri and later ones are the friendly form
                    // of e.Uri; wizard pages are never recorded.
                    currentUri = currentUri != null ? FrameUriMapping.FriendlyUri(e.Uri) : refreshUri;
                }
            }
        }

        private void ContentFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            // Marks the failure as handled so it goes no further, and shows the failing URI in an
            // ErrorWindow.
            e.Handled = true;
            ChildWindow errorWindow = new ErrorWindow(e.Uri);
            errorWindow.Show();
        }

        private void Instance_OnMenuNavigationRequired(Uri obj)
        {
            // IsWizard is set before navigating so ContentFrame_Navigated already sees the right
            // mode; only the exact string /WizardConfig counts.
            viewModel.IsWizard = obj.ToString() == "/WizardConfig";
            ContentFrame.Navigate(obj);
        }

        private static void MainPage_NavigationRequested(object sender, NavigationRequestArgs e)
        {
            // Navigates the whole browser window and so leaves the Silverlight application, unlike
            // the content-frame request below.
            System.Windows.Browser.HtmlPage.Window.Navigate(e.Uri);
        }
       
        private void MainPage_ContentFrameNavigationRequested(object sender, NavigationRequestArgs e)
        {
            ContentFrame.Navigate(e.Uri);
        }

        private void RunWizard(FrameworkElement hostPage)
        {
            // A fresh wizard is resolved for each run and given a mapper built from the current
            // menu items.
            wizard = AppModel.Instance.Unity.Resolve<IJanusWizard>();
            wizard.UriMapper = BuildConfigUriMapper();
            RegisterWizardPages(wizard);
            WizardControls.PageTitles = wizard.PageTitles;
            wizard.WizardControls = WizardControls;
            wizard.PageNavigated += new NavigatedEventHandler(ContentFrame_Navigated);
            wizard.Terminated += new EventHandler(wizard_Terminated);
            // The wizard and the shared notifier are both marked authenticated while the wizard
            // runs; wizard_Terminated may reset the notifier afterwards.
            wizard.Authenticated = true;
            IAuthenticationNotifier authNotifier = AppModel.Instance.Unity.Resolve<IAuthenticationNotifier>();
            authNotifier.Authenticated = true;
            viewModel.IsWizard = true;
            if (hostPage != null)
            {
                isWizardPopup = false;
                // The host page must contain an element named HostPanel; if that element is not a
                // DockPanel, the cast throws InvalidCastException.
                wizard.RunAsHostedPage((DockPanel)hostPage.FindName("HostPanel"));
            }
            else
            {
                isWizardPopup = true;
                wizard.RunAsPopup();
            }
            // Subscribed after the wizard's own Save handler, so it runs once the pages were saved.
            WizardControls.SaveClicked += WizardControls_SaveClicked;
        }

        private void WizardControls_SaveClicked(object sender, RoutedEventArgs e)
        {
            // Asks the server to reset its already-run flag after the wizard pages have been
            // saved.
            viewModel.ResetWizardAlreadyRunFlag();
        }

        private void RegisterWizardPages(IJanusWizard wizard)
        {
            // Filled from the custom data of the wizard menu entry; the list order becomes the
            // wizard page order.
            var uris = viewModel.WizardUris;

            foreach (string uri in uris)
            {
                wizard.RegisterPage(GetPageTitle(uri), new Uri(uri, UriKind.Relative));                
            }
        }

        private static string GetPageTitle(string uri)
        {
            // Linear search by exact friendly URI that returns the first match's title, or the
            // empty string when nothing matches.
            string res = string.Empty;
            foreach (MenuEntry mi in AppModel.Instance.MainMenu.Items)
            {
                if (mi.FriendlyUri == uri)
                {
                    res = mi.PageTitle;
                    break;
                }
            }

            return res;
        }

        private void ViewModel_AuthenticatedChanged(object sender, EventArgs e)
        {
            if (wizard != null && wizard.Active)
            {
                wizard.Authenticated = viewModel.Authenticated;
            }
        }

        private void viewModel_WizardRequested(object sender, EventArgs e)
        {
            // Setting IsFirstRun makes ContentFrame_Navigated start the wizard once the Wizard
            // page loads.
            viewModel.IsFirstRun = true;
            isWizardOnDemand = true;
            ContentFrame.Navigate(new Uri("/WizardConfig", UriKind.Relative));
        }

        private void wizard_Terminated(object sender, EventArgs e)
        {
            // Unsubscribes so that a later RunWizard does not add a second handler.
            WizardControls.SaveClicked -= WizardControls_SaveClicked;
            viewModel.IsWizard = false;
            // Clearing IsFirstRun sets the view model's authenticated state to IsFirstRunWizard,
            // which is now false, so the ManualSetAuthenticated(true) below must come after it.
            viewModel.IsFirstRun = false;
            IAuthenticationNotifier authNotifier = AppModel.Instance.Unity.Resolve<IAuthenticationNotifier>();

            // The notifier is reset only after a first-run wizard hosted in a page; popup and
            // on-demand runs leave it authenticated.
            if (!isWizardPopup && !isWizardOnDemand)
            {
                authNotifier.Authenticated = false;
            }
            if (isWizardOnDemand)
            {
                viewModel.ManualSetAuthenticated(true);
            }
            isWizardOnDemand = false;

            if (currentUri != null)
            {
                ContentFrame.Navigate(currentUri);
            }
            else
            {
                // navigate to first menu uri
                // it should not be other authenticatedRequired uri
                Uri first = GetFirstMenuUri();

                if (first != null)
                {
                    ContentFrame.Navigate(first);
                }
            }
        }

        private Uri GetFirstMenuUri()
        {
            Uri res = null;
            int i = 0;

            foreach (MenuEntry mi in AppModel.Instance.MainMenu.Items)
            {                
                // i++ == 1 matches the second item: the first pass compares 0 and the second
                // compares 1. With fewer than two items the result is null and wizard_Terminated
                // does not navigate.
                if (i++ == 1)
                {
                    res = new Uri(mi.FriendlyUri, UriKind.Relative);
                    break;
                }
            }

            return res;
        }

        private void ContentFrame_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            // refreshUri is captured once, from the very first navigation, and never changed
            // afterwards.
            if (refreshUri == null)
            {
                // first pass in navigating
                refreshUri = FrameUriMapping.FriendlyUri(e.Uri);
            }

            // Until the menu has loaded and filled the mapper, every navigation is cancelled.
            if (AppModel.Instance.MainMenu.Mapper.Count <= 0)
            {
                e.Cancel = true;
                return;
            }

            var menuEntry =
                AppModel.Instance.MainMenu.FindByFriendlyUri(FrameUriMapping.FriendlyUri(e.Uri).OriginalString);

            if (menuEntry == null)
            {
                return; // not found, error to be managed by application
            }
            
            // A hidden menu entry reached directly is appended to the end of the visible menu so
            // it can be shown and selected; only the last appended URI is remembered.
            if (!menuEntry.Visible && tempVisibleUri != menuEntry.FriendlyUri)
            {
                tempVisibleUri = menuEntry.FriendlyUri;
                
                var mmi = new MainMenuItem()
                {
                    Caption = menuEntry.Content,
                    MenuEntryModel = menuEntry,
                    SmallIconPath = menuEntry.SmallIconUri
                };

                viewModel.MainMenu.Insert(viewModel.MainMenu.Items.Length, mmi);
            }
        }
        #endregion methods
    }
}
