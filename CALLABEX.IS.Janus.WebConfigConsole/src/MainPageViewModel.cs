/*
 * Backs the main page. It holds the first-run and wizard flags with the visibility values derived
 * from them, the server-mapped version fields, and the menu loaded from the web service. The first
 * assignment of HasWizardAlreadyRun calls BuildMenu, which requests the menu asynchronously.
 * svr_GetMenuCompleted then refills AppModel's menu and mapper, extracts the wizard page URIs,
 * builds MainMenu and requests navigation either to the wizard or to the first visible item.
 * Changes to IsFirstRun or IsWizard pass through UpdateAuthenticated, so the authenticated state
 * follows IsFirstRunWizard unless it is set manually.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.wsWebConfigService;
using JanusWizard;
using CALLABEX.IS.Janus.WebConfigServiceConsumer;
using SilverlightCoreClasses;
using JanusViewModels;
using Unity;
using CALLABEX.IS.Janus.WebConfigConsole.Views;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.ViewModels;
using CALLABEX.IS.Janus.WebConfigConsole.App_Code;
using System.ComponentModel;


namespace CALLABEX.IS.Janus.WebConfigConsole
{
    public class MainPageViewModel : BasePageViewModel
    {
        #region constants
        /// <summary>
        /// Module name used both in the property-map attributes and as the target of server
        /// commands.
        /// </summary>
        public const string WizardConfigModuleName = "WizardConfig";

        private static class PropertyNames
        {
            public const string BuildVersion = "BuildVersion";
            public const string HasWizardAlreadyRun = "HasWizardAlreadyRun";
            public const string PackageVersion = "PackageVersion";
            public const string PlayerMachineName = "PlayerMachineName";
        }
        #endregion

        #region data members
        /// <summary>
        /// Refilled from the ';'-separated custom data of the wizard menu entry; MainPage reads it
        /// when registering wizard pages.
        /// </summary>
        private readonly List<string> wizardUris = new List<string>();

        private bool isFirstRun;
        private bool hasWizardAlreadyRun; // bound to UI
        /// <summary>
        /// Stays 0 until HasWizardAlreadyRun has been assigned once and is 1 afterwards, which
        /// locks the property after its first value.
        /// </summary>
        private int hasWizardAlreadyRunCount = 0;
        private bool hideControls;

        public string buildVersion;
        public string packageVersion;
        public string playerMachineName;

        /// <summary>
        /// The attribute ties this property to the named value of the WizardConfig module.
        /// </summary>
        [ServerModulePropertyMap(MainPageViewModel.WizardConfigModuleName, "BuildVersion")]
        public string BuildVersion
        {
            get { return buildVersion; }
            set
            {
                if (value != buildVersion)
                {
                    buildVersion = value;
                    NotifyPropertyChanged(PropertyNames.BuildVersion);
                }
            }
        }

        [ServerModulePropertyMap(WizardConfigModuleName, "HasWizardAlreadyRun")]
        public bool HasWizardAlreadyRun
        {
            get { return hasWizardAlreadyRun; }
            set
            {
                // Only the first assignment is applied, and it calls BuildMenu even if the value
                // is unchanged. For example, a first set to false keeps false and builds the menu,
                // and a later set to true is ignored.
                if (hasWizardAlreadyRunCount == 0)
                {
                    if (value != hasWizardAlreadyRun)
                    {
                        hasWizardAlreadyRun = value;
                        NotifyPropertyChanged(PropertyNames.HasWizardAlreadyRun);
                    }
                    BuildMenu();

                    hasWizardAlreadyRunCount = 1;
                }
            }
        }

        [ServerModulePropertyMap(WizardConfigModuleName, "PackageVersion")]
        public string PackageVersion
        {
            get { return packageVersion; }
            set
            {
                if (value != packageVersion)
                {
                    packageVersion = value;
                    NotifyPropertyChanged(PropertyNames.PackageVersion);
                }
            }
        }

        [ServerModulePropertyMap(WizardConfigModuleName, "PlayerMachineName")]
        public string PlayerMachineName
        {
            get { return playerMachineName; }
            set
            {
                if (value != playerMachineName)
                {
                    playerMachineName = value;
                    NotifyPropertyChanged(PropertyNames.PlayerMachineName);
                }
            }
        }                
        #endregion

        #region properties

        public bool IsFirstRun
        {
            get { return isFirstRun; }
            set
            {
                // IsFirstRun feeds IsFirstRunWizard, ControlsAreVisible and, through
                // UpdateAuthenticated, Authenticated, so all of these are notified.
                if (value != isFirstRun)
                {
                    isFirstRun = value;
                    UpdateAuthenticated();
                    NotifyPropertyChanged("IsFirstRun");
                    NotifyPropertyChanged("IsFirstRunWizard");
                    NotifyPropertyChanged("Authenticated");
                    NotifyPropertyChanged("ControlsAreVisible");
                }
            }
        }

        public bool IsFirstRunWizard
        {
            get { return IsFirstRun && IsWizard; }
        }

        public bool HideControls
        {
            get { return hideControls; }
            set
            {
                if (value != hideControls)
                {
                    hideControls = value;                    
                    NotifyPropertyChanged("ControlsAreVisible");
                }
            }
        }

        public bool ControlsAreVisible
        {
            // During a first-run wizard IsFirstRunWizard is true and the controls are hidden;
            // otherwise they show unless HideControls was set for the reconnect view.
            get { return !IsFirstRunWizard && !HideControls; }
        }

        protected override void IsWizardChanged()
        {
            // Keeps the authenticated state equal to IsFirstRunWizard after each IsWizard change,
            // then notifies the dependent properties.
            UpdateAuthenticated();
            NotifyPropertyChanged("IsWizardRun");
            NotifyPropertyChanged("IsFirstRunWizard");
            NotifyPropertyChanged("Authenticated");
            NotifyPropertyChanged("ControlsAreVisible");
        }

        // bound controls

        public System.Windows.Visibility LoginVisibility
        {
            // LoginVisibility and LogoutVisibility are always opposites; both are re-notified in
            // AfterAuthenticatedChange.
            get
            {
                return Authenticated ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
            }
        }

        public System.Windows.Visibility LogoutVisibility
        {
            get { return Authenticated ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed; }
        }

        public SelectableCollection<MainMenuItem> MainMenu
        {
            get;
            private set;
        }

        public List<string> WizardUris
        {
            // The same list instance is returned every time; BuildWizardUris clears and refills it
            // in place.
            get { return wizardUris; }
        }
        #endregion properties

        #region events
        public event EventHandler AuthenticatedChanged; // autonotification, even from user password change
        #endregion events

        #region methods

        public void DoActionChangePassword()
        {
            ChildWindow window = new ChangePwdWindow();
            // Expects the window's DataContext to be a ChangePwdViewModel, and the cast throws
            // otherwise. The user name is set before BuildUp injects dependencies.
            ChangePwdViewModel viewModel = (ChangePwdViewModel)(window.DataContext);
            viewModel.CurrentUserName = AppModel.Instance.User.AuthUserName;
            AppModel.Instance.Unity.BuildUp(window.GetType(), window);
            window.Show();
        }

        public void DoActionLogin()
        {
            ChildWindow loginWindow = new LoginWindow();

            AppModel.Instance.Unity.BuildUp(loginWindow.GetType(), loginWindow);

            loginWindow.Show();
        }

        public void DoActionLogout()
        {
            // The server is told of the logout before the locally held user is cleared.
            var ws = this.NewWebServiceConsumer();
            var ju = AppModel.Instance.User;
            ws.Logout(ju.AuthUserName, ju.AuthUserNameMD5);
            AppModel.Instance.User.ClearAuthenticatedUser();
        }        

        public void DoActionWizard()
        {
            // MainPage handles this event by setting IsFirstRun and navigating to the wizard page.
            if (WizardRequested != null)
            {
                WizardRequested(this, EventArgs.Empty);
            }
        }

        public event EventHandler WizardRequested;

        public void ResetWizardAlreadyRunFlag()
        {
            // Runs the server command with empty arguments; MainPage calls this after the wizard's
            // Save.
            RequestExecuteOnServer(WizardConfigModuleName, "ResetWizardAlreadyRunFlag", string.Empty, string.Empty);
        }
        #endregion methods

        #region helpers

        protected override void AfterAuthenticatedChange()
        {            
            // Login and logout visibility depend on Authenticated, so both are re-raised on each
            // change before listeners are told.
            NotifyPropertyChanged("LoginVisibility");
            NotifyPropertyChanged("LogoutVisibility");

            if (AuthenticatedChanged != null) // notify to actualize backing fields
            {
                AuthenticatedChanged(this, EventArgs.Empty);
            }
        }

        protected override RestartKind GetRequiredRestartKind()
        {
            // This view model never asks for a restart.
            return RestartKind.NoRestart;
        }

        private void BuildMenu()
        {
            // A new consumer is created for each request, and the result arrives asynchronously in
            // svr_GetMenuCompleted.
            WebConfigServiceConsumer.WebConfigServiceConsumer svr = new WebConfigServiceConsumer.WebConfigServiceConsumer();
            svr.GetMenuCompleted += new EventHandler<GetMenuCompletedEventArgs>(svr_GetMenuCompleted);
            svr.GetMenu(AppModel.Instance.User.AuthUserName);
        }

        private void BuildWizardUris(string wizardUrisString)
        {
            wizardUris.Clear();

            // Split keeps empty pieces: "a;;b" gives three URIs with an empty middle one, and a
            // null string throws NullReferenceException.
            foreach (string uri in wizardUrisString.Split(';'))
            {
                wizardUris.Add(uri);
            }
        }

        private void MainMenu_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Navigation happens only if the selected item needs no authorization or the user is
            // authenticated; otherwise the selection changes without navigating.
            if (e.PropertyName == "SelectedItem")
            {
                if (!MainMenu.SelectedItem.AuthorizationRequired || AppModel.Instance.User.UserAuthenticated)
                {
                    AppModel.Instance.MenuNavigationRequired(MainMenu.SelectedItem.Link);
                }
            }
        }

        private void svr_GetMenuCompleted(object sender, GetMenuCompletedEventArgs e)
        {
            bool doWizard = false;

            // On error nothing changes, and the old menu, mapper and MainMenu stay as they were.
            if (e.Error != null)
            {
                return;
            }

            AppModel.Instance.MainMenu.Clear();

            foreach (MenuEntry me in e.Result)
            {
                AppModel.Instance.MainMenu.AddItem(me);

                // The wizard entry carries the wizard page URIs in its custom data; the wizard is
                // scheduled only while hasWizardAlreadyRun is false.
                if (me.FriendlyUri == "/WizardConfig")
                {
                    BuildWizardUris(me.CustomData);

                    if (!hasWizardAlreadyRun)
                    {
                        doWizard = true;
                    }
                }
            }
            // Added after the server entries, so the reconnect view is mapped whatever the server
            // returns.
            AppModel.Instance.MainMenu.Mapper.AddUriMap("/Reconnect", "/JanusViews;component/ReconnectView.xaml");
            List<MainMenuItem> mmiItems = new List<MainMenuItem>();
            foreach (MenuEntry me in AppModel.Instance.MainMenu.Items)
            {
                // The wizard entry and hidden entries are left out of the visible menu.
                if (me.FriendlyUri != "/WizardConfig" && me.Visible)
                {
                    mmiItems.Add(new MainMenuItem()
                    {
                        Caption = me.Content,
                        MenuEntryModel = me,
                        SmallIconPath = me.SmallIconUri
                    });
                }
            }
            // Each menu load replaces the collection, and the selection handler is attached to the
            // new one.
            MainMenu = new SelectableCollection<MainMenuItem>(mmiItems);
            MainMenu.PropertyChanged += MainMenu_PropertyChanged;
            NotifyPropertyChanged("MainMenu");

            // With no visible items nothing is navigated, even when the wizard is due.
            if (MainMenu.Items.Length > 0)
            {
                if (doWizard)
                {
                    AppModel.Instance.MenuNavigationRequired(new Uri("/WizardConfig", UriKind.Relative));
                }
                else
                {
                    AppModel.Instance.MenuNavigationRequired(MainMenu.Items[0].Link);
                }
            }
        }

        private void UpdateAuthenticated()
        {
            // The authenticated state is set to true only while a first-run wizard is shown, and
            // to false otherwise.
            ManualSetAuthenticated(IsFirstRunWizard);
        }
        #endregion
    }
}
