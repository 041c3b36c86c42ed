/*
 * Drives a feed configuration page that runs in one of two source modes, an Xport catalog or a
 * list of configured feeds, with every server call made through RequestExecuteOnServer and
 * continued in a completion callback. Loading the configured list runs PopulateFromServer,
 * getConfiguredFeedList, buildConfiguredlistFromXml, then displaySelectedFeed, readFeedConfig,
 * readFeedDefinition and readFeedForm, which builds the form control and hands it to OnFeedForm.
 * Loading the catalog runs LoadCatalog, XportCatalogCompleted and XportCatalogConfigCompleted,
 * which marks used feeds and sorts them. Switching modes may ask for confirmation, clears server
 * data and swaps retrievers. The steps share selectedFeedName, currentConfiguration and
 * ConfirmChange across these asynchronous replies.
 */
#region

using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using CALLABEX.IS.Janus.WebConfigServiceConsumer;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.ViewModels;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.wsWebConfigService;
using FeedConfigModule;
using Unity;
using static WebModuleFeedConfig.Models.SelectableXportFeed;
using SilverlightCoreClasses;
using WebModuleFeedConfig.App_Code;
using wsWebConfigService = CALLABEX.IS.Janus.WebConfigServiceConsumer.wsWebConfigService;
using WebModuleFeedConfig.Pages;
using System.Collections.Generic;
using System.Linq;
using JanusViewModels;
using System.Windows.Controls.Primitives;
#endregion

namespace WebModuleFeedConfig.Models
{
    /// <summary>
    /// Represents the feed configuration's view model.
    /// This class has the same function as a "code behind" class for a page.
    /// </summary>	
    public class FeedConfigMainViewModel : BasePageViewModel
    {
        /// <summary>
        /// Names passed to NotifyPropertyChanged. PropertyConfiguredFeeds is also the parameter key
        /// sent in getConfiguredFeedList and matched in processServerResult, so both uses must keep
        /// the same text.
        /// </summary>
        protected const string PropertyAuthenticatedVisibility = "AuthenticatedVisibility";
        protected const string PropertyConfiguredFeeds = "ConfiguredFeeds";
        protected const string PropertyFeedSettingsVisibility = "FeedSettingsVisibility";
        protected const string PropertyLoadingWidgetVisibility = "LoadingWidgetVisibility";
        protected const string PropertyPreviewUri = "PreviewUri";
        protected const string PropertyPreviewVisibility = "PreviewVisibility";

        /// <summary>
        /// Module that receives the StopRetriever and StartRetriever requests made when the source
        /// mode changes.
        /// </summary>
        public const string BabelConfigModuleName = "BabelConfig";



        #region "declared variables"

        /// <summary>
        /// Settings of the selected feed. They are set in readFeedConfig and reset to null whenever
        /// the list reloads, and they are read by preview, save and form binding.
        /// </summary>
        private FeedConfiguration currentConfiguration;
        private bool feedFormsDefined;
        /// <summary>
        /// Name to reselect after the feed list is rebuilt. It is set on selection change, on new
        /// feed and on rename, so a reload lands on that feed.
        /// </summary>
        private string selectedFeedName;
        private string serverAddress = string.Empty;
        /// <summary>
        /// Backing value of IsXport. The confirmation handlers set it directly so that they avoid
        /// the setter's checks.
        /// </summary>
        private bool LocalIsXport = false;
        private bool LocalIsDormouse = false;
        /// <summary>
        /// False only while the confirmation dialog is open. During that time the IsXport setter
        /// applies changes directly without clearing.
        /// </summary>
        private bool ConfirmChange = true;

        #endregion


        #region "constructor"

        /// <summary>
        /// Initializes a new instance of the <see cref="FeedConfigMainViewModel"/> class.
        /// </summary>
        public FeedConfigMainViewModel()
        {
            // The authenticated and loading areas start hidden. AuthenticationChanged and
            // showLoadingWidget set them later.
            AuthenticatedVisibility = Visibility.Collapsed;
            LoadingWidgetVisibility = Visibility.Collapsed;
        }

        #endregion

        #region "properties"

        /// <summary>
        /// Gets or sets the advanced parameter list.
        /// </summary>
        /// <value>The advanced parameter list.</value>
        public FeedConfigAdvancedParameterList AdvancedParameterList { get; set; }

        /// <summary>
        /// Gets the configured feeds.
        /// </summary>
        /// <value>The configured feeds.</value>
        public SelectableCollection<SelectableFeed> ConfiguredFeeds { get; protected set; }

        /// <summary>
        /// Null when no catalog has loaded or the catalog failed. Sort replaces the list with a new
        /// one rather than reordering it in place, so views only see the change through the
        /// property notification.
        /// </summary>
        public List<SelectableXportFeed.SelectableXPortFeed> ConfiguredXportFeeds { get; set; }

        /// <summary>
        /// Gets or sets the feed config.
        /// </summary>
        /// <value>The feed config.</value>
        public string FeedConfig { get; set; }

        /// <summary>
        /// Gets or sets the feed form.
        /// </summary>
        /// <value>The feed form.</value>
        public string FeedForm { get; set; }

        /// <summary>
        /// Gets or sets the feed form control.
        /// </summary>
        /// <value>The feed form control.</value>
        public UserControl FeedFormControl { get; set; }

        /// <summary>
        /// Setting the same value does nothing, so no extra notify or catalog request is made.
        /// </summary>
        [ServerModulePropertyMap("FeedConfig", "XportServerAddress")]
        public string XportServerAddress
        {
            get { return serverAddress; }
            set
            {
                if (value != serverAddress)
                {
                    serverAddress = value;
                    NotifyPropertyChanged("XportServerAddress");

                    // The catalog is fetched from the new address only in Xport mode. In the other
                    // mode the address is just stored.
                    if (IsXport)
                    {
                        LoadCatalog();
                    }
                }
            }
        }

        #region Confirm Feedsource switch

        /// <summary>
        /// Confirm the switch between XPortSource and DGDFeedreelSource
        /// </summary>
        /// <param name="toXport">if set to <c>true</c> [to xport].</param>
        private void Confirm(bool toXport)
        {
            // Builds a modal dialog in code with OK and Cancel buttons. Each handler closes the
            // dialog and then runs the matching switch method, so the mode changes only after the
            // user answers.
            ChildWindow confirm = new ChildWindow()
            {
                Title = "Change Feed Source Confirmation",
                HasCloseButton = false
            };

            StackPanel body = new StackPanel();
            StackPanel bodyTop = new StackPanel();
            body.Children.Add(bodyTop);
            TextBlock text = new TextBlock();
            bodyTop.Children.Add(text);
            text.Text = "Are you sure you want to change feed source types? \n This will result in clearing the currently configured feeds.";

            StackPanel choose = new StackPanel();
            body.Children.Add(choose);
            choose.Orientation = Orientation.Horizontal;

            Button ok = new Button();
            ok.Width = 100;
            ok.Content = "OK";
            ok.Margin = new Thickness(40, 20, 20, 10);
            ok.Click +=
                    (object sender, RoutedEventArgs e) =>
                    {
                        confirm.DialogResult = true;
                        confirm.Close();
                        // OK applies the requested mode with clearing: the feed reels or the
                        // catalog are cleared and the retrievers are swapped.
                        SwitchSourceTypesConfirm(toXport);
                    };
            choose.Children.Add(ok);
            Button cancel = new Button();
            cancel.Content = "Cancel";
            cancel.Width = 100;
            cancel.Margin = new Thickness(20, 20, 20, 10);
            cancel.Click +=
                    (object sender, RoutedEventArgs e) =>
                    {
                        confirm.DialogResult = false;
                        confirm.Close();
                        // Cancel restores the previous mode. toXport is the target, so the old
                        // value is its negation.
                        SwitchSourceTypesCancel(toXport);
                    };
            choose.Children.Add(cancel);
            confirm.Content = body;
            confirm.Show();
        }

        /// <summary>
        /// Switches the source types confirm.
        /// </summary>
        /// <param name="toXport">if set to <c>true</c> [to xport].</param>
        private void SwitchSourceTypesConfirm(bool toXport)
        {
            LocalIsXport = toXport;
            // AfterSetIsXport performs the server clearing and retriever swap for the new mode.
            AfterSetIsXport();
            // Re-enables confirmation for later changes now that the dialog is gone.
            ConfirmChange = true;
        }

        /// <summary>
        /// Switches the source types cancel.
        /// </summary>
        /// <param name="toXport">if set to <c>true</c> [to xport].</param>
        private void SwitchSourceTypesCancel(bool toXport)
        {
            LocalIsXport = !toXport;
            // Both notifications are raised so that bound controls which already showed the
            // rejected choice revert to the restored value.
            NotifyPropertyChanged("IsXport");
            NotifyPropertyChanged("IsNotXport");
            ConfirmChange = true;

            // When the restored mode is non-Xport, DoSetIsXport also notifies the Dormouse-derived
            // properties and sends RemoteSetUseXport false to the server. When restoring Xport
            // mode, only the two notifications above run.
            if (!LocalIsXport)
            {
                DoSetIsXport(false, false);
            }
        }

        #endregion


        public bool IsNotXport
        {
            get { return !IsXport; }
            // Passes the negated value to the IsXport setter, which sees no change when the two
            // agree, so the confirmation flow is skipped in that case.
            set { IsXport = !value; }
        }

        /// <summary>
        /// The setter notifies on every assignment, even an unchanged one, because the two combined
        /// properties below derive from this value.
        /// </summary>
        [ServerModulePropertyMap("FeedConfig", "IsDormouse")]
        public bool IsDormouse
        {
            get
            {
                return LocalIsDormouse;
            }
            set
            {
                LocalIsDormouse = value;

                NotifyPropertyChanged("IsDormouse");
                NotifyPropertyChanged("IsNotXportAndDormouse");
                NotifyPropertyChanged("IsXportAndDormouse");
            }
        }

        /// <summary>
        /// Read-only and computed from IsXport and IsDormouse. Both DoSetIsXport and the IsDormouse
        /// setter raise its notification.
        /// </summary>
        public bool IsNotXportAndDormouse
        {
            get
            {
                return !IsXport && IsDormouse;
            }
        }

        /// <summary>
        /// Read-only and computed from IsXport and IsDormouse. It is notified from the same places
        /// as IsNotXportAndDormouse.
        /// </summary>
        public bool IsXportAndDormouse
        {
            get
            {
                return IsXport && IsDormouse;
            }
        }

        [ServerModulePropertyMap("FeedConfig", "UseXport")]
        public bool IsXport
        {
            get
            {
                return LocalIsXport;
            }
            set
            {
                // Assigning the current value has no effect.
                if (LocalIsXport != value)
                {
                    // While the page is filled from the server, or while the confirmation dialog
                    // is open, the value is applied without clearing (see DoSetIsXport below).
                    if (!PopulatingFromServer && ConfirmChange)
                    {
                        // If the mode being left has nothing loaded, there is nothing to lose, so
                        // the switch and clearing happen at once. For example, in Xport mode with
                        // ConfiguredXportFeeds null, setting false switches immediately.
                        if (LocalIsXport && ConfiguredXportFeeds == null)
                        {
                            DoSetIsXport(value, true);
                        }
                        else if (!LocalIsXport && ConfiguredFeeds == null)
                        {
                            DoSetIsXport(value, true);
                        }
                        else
                        {
                            // Otherwise the change is postponed until the dialog answers. The
                            // property keeps its old value for now because of the return below.
                            ConfirmChange = false;
                            Confirm(!LocalIsXport);
                        }
                        return;
                    }
                    // Server-driven or dialog-time change: the value is stored and notified, with
                    // no clearing and no retriever swap.
                    DoSetIsXport(value, false);
                }
            }
        }


        /// <summary>
        /// Stores the mode, either running the full switch (clear) or only notifying IsXport. It
        /// refreshes the derived properties and always reports the new mode to the server as the
        /// text of the bool.
        /// </summary>
        private void DoSetIsXport(bool value, bool clear)
        {
            LocalIsXport = value;

            if (clear)
            {
                AfterSetIsXport();
            }
            else
            {
                NotifyPropertyChanged("IsXport");
            }
            
            NotifyPropertyChanged("IsDormouse");
            NotifyPropertyChanged("IsNotXportAndDormouse");
            NotifyPropertyChanged("IsXportAndDormouse");

            // The server is told the mode as "True" or "False" through RemoteSetUseXport,
            // including when the change came from server population.
            RequestExecuteOnServer("FeedConfig", "RemoteSetUseXport", LocalIsXport.ToString(), string.Empty, null);
        }

        /// <summary>
        /// Applies the side effects of a confirmed mode change. Entering Xport loads the catalog,
        /// clears the feed reels and swaps retrievers toward the Xport handler. Leaving it clears
        /// the stored Xport files and swaps back.
        /// </summary>
        private void AfterSetIsXport()
        {
            NotifyPropertyChanged("IsXport");
            if (LocalIsXport)
            {
                LoadCatalog();
                ClearFeedReels();
                EnableXportRetriever();
            }
            else
            {
                ClearXportCatalog();
                DisableXportRetriever();
            }
        }

        private void ClearXportCatalog()
        {
            RequestExecuteOnServer("FeedConfig", "ClearAllXportFiles", string.Empty, string.Empty, null);
        }

        private void ClearFeedReels()
        {
            RequestExecuteOnServer("FeedConfig", "ClearFeedReels", string.Empty, string.Empty, null);
        }

        /// <summary>
        /// Stops the retriever named "Xport Handler". Its completion callback then starts the other
        /// retriever, so the start is only sent after the stop has returned.
        /// </summary>
        private void DisableXportRetriever()
        {
            RequestExecuteOnServer(BabelConfigModuleName, "StopRetriever", "Xport Handler", string.Empty, new EventHandler<wsWebConfigService.ExecuteCompletedEventArgs>(XportRetrieverStopped));
        }

        /// <summary>
        /// The mirror of DisableXportRetriever: it stops the other retriever first, and the start
        /// of "Xport Handler" waits for that reply.
        /// </summary>
        private void EnableXportRetriever()
        {
            RequestExecuteOnServer(BabelConfigModuleName, "StopRetriever", "FlexData Syndication", string.Empty, new EventHandler<wsWebConfigService.ExecuteCompletedEventArgs>(FlexDataRetrieverStopped));
        }

        /// <summary>
        /// Runs when the stop request completes. The reply is not inspected, so the start is sent
        /// whatever the stop returned.
        /// </summary>
        private void XportRetrieverStopped(object sender, wsWebConfigService.ExecuteCompletedEventArgs e)
        {
            RequestExecuteOnServer(BabelConfigModuleName, "StartRetriever", "FlexData Syndication", string.Empty, null);
        }

        /// <summary>
        /// Runs when the stop request completes. As in XportRetrieverStopped, the reply is not
        /// inspected before starting "Xport Handler".
        /// </summary>
        private void FlexDataRetrieverStopped(object sender, wsWebConfigService.ExecuteCompletedEventArgs e)
        {
            RequestExecuteOnServer(BabelConfigModuleName, "StartRetriever", "Xport Handler", string.Empty, null);
        }

        /// <summary>
        /// Starts the catalog load. XportCatalogCompleted parses the reply and then requests the
        /// saved usage flags.
        /// </summary>
        public void LoadCatalog()
        {
            RequestExecuteOnServer("FeedConfig", "XportCatalog", string.Empty, string.Empty, new EventHandler<wsWebConfigService.ExecuteCompletedEventArgs>(XportCatalogCompleted));
        }

        public string ServerError { get; set; }

        /// <summary>
        /// Interprets the catalog reply in three ways. An empty reply means no catalog and no
        /// error. The literal "Error" means the fetch failed. Any other text is parsed as catalog
        /// XML. A null event or result leaves everything unchanged.
        /// </summary>
        private void XportCatalogCompleted(object sender, wsWebConfigService.ExecuteCompletedEventArgs e)
        {
            try
            {
                if ((e != null) && (e.Result != null))
                {
                    string results = e.Result.Result;

                    if (results == string.Empty)
                    {
                        ConfiguredXportFeeds = null;
                        ServerError = string.Empty;
                        NotifyPropertyChanged("ConfiguredXportFeeds");
                        NotifyPropertyChanged("ServerError");
                        return;
                    }
                    else if (results == "Error")
                    {
                        ConfiguredXportFeeds = null;
                        // The error text is shown only when an address was entered. With an empty
                        // address, a failed fetch reports no error.
                        ServerError = (XportServerAddress != string.Empty) ? "No Catalog Found at Address." : string.Empty;
                        NotifyPropertyChanged("ConfiguredXportFeeds");
                        NotifyPropertyChanged("ServerError");
                        return;
                    }

                    // Parsing failure is reported by XportFeedLoader returning null, which leads
                    // to the catalog XML error branch below.
                    Feeds feeds = XportFeedLoader.LoadCatalog(results);

                    if (feeds != null)
                    {
                        ServerError = string.Empty;
                        NotifyPropertyChanged("ServerError");
                        // Each catalog entry becomes a selectable feed that starts unselected and
                        // unused. The Used flags are filled in by the next request.
                        List<SelectableXportFeed.SelectableXPortFeed> feedList = 
                            feeds.DataFeeds.Select(feed => new SelectableXportFeed.SelectableXPortFeed
                                                             {
                                                                 FeedID = feed.Identifier,
                                                                 FeedType = feed.Type,
                                                                 FeedName = feed.Name,
                                                                 Selected = false,
                                                                 PreviewUrl = feed.PreviewUrl,
                                                                 Url = feed.Url,
                                                                 Description = feed.Description
                                                             })
                            .ToList();

                        ConfiguredXportFeeds = new List<SelectableXportFeed.SelectableXPortFeed>(feedList);
                        // The list is not announced here. XportCatalogConfigCompleted marks the
                        // used feeds, sorts them and then notifies, so views see the list only
                        // once it is complete.
                        RequestExecuteOnServer("FeedConfig", "XportCatalogConfig", "", "", new EventHandler<wsWebConfigService.ExecuteCompletedEventArgs>(XportCatalogConfigCompleted));
                    }
                    else
                    {
                        ConfiguredXportFeeds = null;
                        ServerError = "Catalog xml error. Unable to Load Catalog.";
                        NotifyPropertyChanged("ServerError");
                        NotifyPropertyChanged("ConfiguredXportFeeds");
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Marks catalog feeds as used from a reply of semicolon-separated names. It then sorts and
        /// notifies even when the reply is empty or missing, so a fresh catalog is still shown in
        /// order.
        /// </summary>
        private void XportCatalogConfigCompleted(object sender, wsWebConfigService.ExecuteCompletedEventArgs e)
        {
            try
            {
                if ((e != null) && (e.Result != null))
                {
                    string results = e.Result.Result;

                    if (!string.IsNullOrEmpty(results))
                    {
                        // For example, "News;sports" gives two names. Matching ignores case, so
                        // "sports" marks a feed named "Sports".
                        var usedFeeds = results.Split(new[] { ';' }).ToList();

                        foreach (var usedFeed in usedFeeds)
                        {
                            foreach (var configuredXportFeed in ConfiguredXportFeeds)
                            {
                                if (string.Compare(usedFeed, configuredXportFeed.FeedName, StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    configuredXportFeed.Used = true;
                                    // Only the first feed with a matching name is marked for each
                                    // used name.
                                    break;
                                }
                            }
                        }
                    }
                }
                // Sorting by name and then by use relies on OrderBy being stable: used feeds come
                // first, and each group stays in name order. For example, [B used, A, C used]
                // becomes [B, C, A].
                SortByName();
                SortByUseFeed(); //move feeds being used to top
                NotifyPropertyChanged("ConfiguredXportFeeds");
                NotifyPropertyChanged("ApplyEnabled");
            }
            catch
            {

            }
        }

        /// <summary>
        /// Apply is offered only to an authenticated user with at least one catalog feed.
        /// AuthenticationChanged and XportCatalogConfigCompleted raise its notification.
        /// </summary>
        public bool ApplyEnabled
        {
            get
            {
                if (!Authenticated || ConfiguredXportFeeds == null )
                {
                    return false;
                }
                return ConfiguredXportFeeds.Any();
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether [feed forms defined].
        /// </summary>
        /// <value><c>true</c> if [feed forms defined]; otherwise, <c>false</c>.</value>
        public bool FeedFormsDefined
        {
            get { return feedFormsDefined; }
            set { feedFormsDefined = value; NotifyPropertyChanged("FeedFormsDefined"); }
        }

        public Visibility FeedSettingsVisibility { get; set; }

        public Visibility LoadingWidgetVisibility { get; set; }


        /// <summary>
        /// Gets the page help link.
        /// </summary>
        /// <value>The page help link.</value>
        public string PageHelpLink
        {
            get
            {
                // Built from the host and port of the page's own source with a fixed http scheme,
                // so the help page is served from the same server.
                string sHelpPageLink = "http://" + System.Windows.Interop.SilverlightHost.Current.Source.Host + ":" + System.Windows.Interop.SilverlightHost.Current.Source.Port;
                sHelpPageLink += "/help/Content/Data_Feeds.htm";
                return sHelpPageLink;
            }
        }

        /// <summary>
        /// Gets or sets the preview URI.
        /// </summary>
        /// <value>The preview URI.</value>
        public Uri PreviewUri { get; set; }

        /// <summary>
        /// Gets or sets the preview visibility.
        /// </summary>
        /// <value>The preview visibility.</value>
        public Visibility PreviewVisibility { get; set; }

        #endregion

        #region "events"

        /// <summary>
        /// Occurs when [on feed form].
        /// </summary>
        public event Action<UserControl> OnFeedForm;

        #endregion

        #region "actions"
        /// <summary>
        /// Saves the current Used flags of the catalog feeds to the server.
        /// </summary>
        public void DoActionApplyCatalog()
        {
            UpdateCatalogConfig();
        }

        /// <summary>
        /// After Save(), the catalog is requested. When that reply arrives, Completion calls
        /// LoadCatalog, which fetches the catalog again and runs the full parse and usage-marking
        /// sequence.
        /// </summary>
        public void DoActionSaveXport()
        {
            Save();
            RequestExecuteOnServer("FeedConfig", "XportCatalog", "", "", new EventHandler<wsWebConfigService.ExecuteCompletedEventArgs>(Completion));
        }

        private void Completion(object sender, wsWebConfigService.ExecuteCompletedEventArgs executeCompletedEventArgs)
        {
            LoadCatalog();
        }

        /// <summary>
        /// Nothing is sent when no catalog is loaded.
        /// </summary>
        public void UpdateCatalogConfig()
        {
            if (ConfiguredXportFeeds == null)
            {
                return;
            }

            // Each feed becomes name=Used followed by a semicolon. For example, feeds News (used)
            // and Sports (unused) give "News=True;Sports=False;".
            var strToPersist = ConfiguredXportFeeds.Aggregate(string.Empty,
                                                      (current, item) =>
                                                      current +
                                                      (item.FeedName + "=" + item.Used.ToString() + ";"));

            RequestExecuteOnServer("FeedConfig", "SaveXportCatalogConfig", strToPersist, string.Empty, new EventHandler<wsWebConfigService.ExecuteCompletedEventArgs>(OnSaveCatalogCompletion));
        }

        private void OnSaveCatalogCompletion(object sender, wsWebConfigService.ExecuteCompletedEventArgs executeCompletedEventArgs)
        {

        }

        /// <summary>
        /// Does the action delete.
        /// </summary>
        public void DoActionDelete()
        {
            // Delete needs a selected feed. readDeleteFeed reloads the list on success.
            if (ConfiguredFeeds.SelectedItem == null)
            {
                return;
            }

            // The selected feed name is passed both as the argument and as the second request
            // value.
            RequestExecuteOnServer("FeedConfig", "DeleteConfigSettings", ConfiguredFeeds.SelectedItem.FeedName, ConfiguredFeeds.SelectedItem.FeedName, readDeleteFeed);
        }

        /// <summary>
        /// Does the action new feed.
        /// </summary>
        public void DoActionNewFeed()
        {
            // The dialog gets its dependencies from the Unity container before it is shown.
            // wndNewFeed_Closed reloads the list if the dialog was accepted.
            NewFeedView child = new NewFeedView();
            UnityContainer.BuildUp(child.GetType(), child);
            child.Closed += wndNewFeed_Closed;
            child.Show();
        }

        /// <summary>
        /// Does the action preview.
        /// </summary>
        public void DoActionPreview()
        {
            // Preview needs a built form and a loaded configuration. Otherwise the call does
            // nothing.
            if (FeedFormControl == null)
            {
                return;
            }

            if (currentConfiguration == null)
            {
                return;
            }

            // The values currently entered in the form are copied into the configuration, so the
            // preview reflects unsaved edits.
            FeedFormPopulator.FormToConfig(FeedFormControl, currentConfiguration);

            RequestExecuteOnServer("FeedConfig", "PreviewFeed", currentConfiguration.ToXmlDocument().ToString(), ConfiguredFeeds.SelectedItem.FeedName, readFeedPreview);

            // The settings panel is hidden and the loading widget shown until readFeedPreview
            // restores them.
            showFeedSettings(false);
            showLoadingWidget(true);
        }

        /// <summary>
        /// Does the action rename.
        /// </summary>
        public void DoActionRename()
        {

            // Rename opens only when a feed is selected. WndRenameFeed_Closed sends the request
            // when the dialog is accepted.
            if (ConfiguredFeeds.SelectedItem != null)
            {
                RenameFeedView child = new RenameFeedView(ConfiguredFeeds.SelectedItem.FeedName);
                UnityContainer.BuildUp(child.GetType(), child);
                child.Closed += WndRenameFeed_Closed;
                child.Show();
            }
        }

        /// <summary>
        /// Does the action save.
        /// </summary>
        public void DoActionSave()
        {
            // The form values are copied into the configuration first, and the advanced parameters
            // are then validated and merged into it. The save request is sent only if that
            // validation passes.
            FeedFormPopulator.FormToConfig(FeedFormControl, currentConfiguration);
            if (UpdateFromAdvancedParameters(AdvancedParameterList, currentConfiguration))
            {
                RequestExecuteOnServer("FeedConfig", "SaveConfigSettings", currentConfiguration.ToXmlDocument().ToString(), ConfiguredFeeds.SelectedItem.FeedName, readSaveFeed);
            }
        }

        #endregion

        #region "overrides"

        /// <summary>
        /// Authentications the changed.
        /// </summary>
        /// <param name="authenticated">if set to <c>true</c> the authentication changed.</param>
        protected override void AuthenticationChanged(bool authenticated)
        {
            base.AuthenticationChanged(authenticated);
            // The selected feed is reloaded because readFeedDefinition asks for a different form
            // when authenticated, and readFeedForm binds with the current Authenticated value.
            displaySelectedFeed();
            AuthenticatedVisibility = (authenticated) ? Visibility.Visible : Visibility.Collapsed;
            NotifyPropertyChanged(PropertyAuthenticatedVisibility);
            NotifyPropertyChanged("ApplyEnabled");
        }

        /// <summary>
        /// Gets the required restart kind.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Code", "CA1300:SpecifyMessageBoxOptions")]
        protected override JanusViewModels.RestartKind GetRequiredRestartKind()
        {
            // Changes on this page never ask for a restart.
            return RestartKind.None;
        }

        /// <summary>
        /// Populates from server.
        /// </summary>
        protected override void PopulateFromServer()
        {
            // Nothing is requested while the network is unavailable. Otherwise the feed list
            // request is sent before the base population runs.
            if (IsNetworkAvailable)
            {
                getConfiguredFeedList();
                base.PopulateFromServer();
            }
        }
        #endregion

        #region "local functions"

        /// <summary>
        /// Expects a Feeds root whose Feed elements carry id and type attributes, with the feed
        /// name as their text. An empty string only clears FeedFormsDefined and returns, leaving
        /// the current list and its notifications untouched.
        /// </summary>
        private void buildConfiguredlistFromXml(string sConfiguredFeedsXml)
        {
            if (sConfiguredFeedsXml.Length < 1)
            {
                FeedFormsDefined = false;
                return;
            }

            // A reply that is not valid XML makes XDocument.Parse throw, and no handler in this
            // method catches it.
            XDocument configuredFeedsDocument = XDocument.Parse(sConfiguredFeedsXml);

            // An element missing its id or type attribute causes a NullReferenceException when its
            // Value is read.
            IEnumerable<SelectableFeed> configuredFeedsByDescription =
                from feed in configuredFeedsDocument.Elements("Feeds").Elements("Feed")
                select new SelectableFeed
                {
                    FeedName = feed.Value,
                    FeedID = feed.Attribute("id").Value,
                    FeedType = feed.Attribute("type").Value
                };

            if (configuredFeedsByDescription.Count() > 0)
            {
                ConfiguredFeeds = new SelectableCollection<SelectableFeed>(configuredFeedsByDescription);
                // Selection changes in the new collection drive loading of the selected feed
                // through FeedListItems_PropertyChanged.
                ConfiguredFeeds.PropertyChanged += FeedListItems_PropertyChanged;

                // Reselects the remembered feed by exact name. If no feed has that name, the
                // selection the collection starts with is kept.
                if (selectedFeedName != string.Empty)
                {
                    for (int i = 0; i < configuredFeedsByDescription.Count(); i++)
                    {
                        if (ConfiguredFeeds.Items[i].FeedName == selectedFeedName)
                        {
                            ConfiguredFeeds.SelectedIndex = i;
                            break;
                        }
                    }
                }

                FeedFormsDefined = true;
            }
            else
            {
                FeedFormsDefined = false;
                // With zero feeds, the collection is set to null, which makes displaySelectedFeed
                // and the IsXport checks treat the list as empty.
                ConfiguredFeeds = null;
            }

            NotifyPropertyChanged(PropertyConfiguredFeeds);
            showPreview(false);
            // Loading of the selected feed's settings begins here, continuing through
            // readFeedConfig.
            displaySelectedFeed();
        }

        private void displaySelectedFeed()
        {
            // Does nothing when the feed list has not been built or is empty.
            if (ConfiguredFeeds == null)
            {
                return;
            }

            // First link of the chain GetConfigSettings, GetFeedDefinition,
            // GetFeedForm(Un)Authenticated. Each reply is handled by the read method that sends
            // the next request.
            RequestExecuteOnServer("FeedConfig", "GetConfigSettings", ConfiguredFeeds.SelectedItem.FeedName, null, readFeedConfig);
            showPreview(false);
        }

        private void FeedListItems_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of selected index reloads. The new name is remembered so that a later
            // list reload reselects it.
            if (e.PropertyName == "SelectedIndex")
            {
                selectedFeedName = ConfiguredFeeds.SelectedItem.FeedName;
                showLoadingWidget(false);
                displaySelectedFeed();
            }
        }

        /// <summary>
        /// Resets the page before reloading: panels are hidden and the list and configuration are
        /// dropped until the server reply rebuilds them.
        /// </summary>
        private void getConfiguredFeedList()
        {
            showFeedSettings(false);
            showPreview(false);

            ConfiguredFeeds = null;
            currentConfiguration = null;

            // Asks the FeedConfig module for the PropertyConfiguredFeeds value.
            // svr_GetConfigCompleted passes the reply to processServerResult.
            ObservableCollection<wsWebConfigService.ConfigModuleRequestParameters> requestList = NewServerGetRequest("FeedConfig", string.Empty, PropertyConfiguredFeeds, null);
            RequestDataFromServer(requestList, svr_GetConfigCompleted);
        }

        /// <summary>
        /// Only the PropertyConfiguredFeeds value from the FeedConfig module is used. Other modules
        /// and keys in the reply are ignored.
        /// </summary>
        private void processServerResult(ObservableCollection<CALLABEX.IS.Janus.WebConfigServiceConsumer.ConfigModuleParameters> result)
        {
            foreach (CALLABEX.IS.Janus.WebConfigServiceConsumer.ConfigModuleParameters moduleResultParameters in result)
            {
                if (moduleResultParameters.ModuleName == "FeedConfig")
                {
                    foreach (KeyValuePair<string, string> kvp in moduleResultParameters.ParamValues)
                    {
                        switch (kvp.Key)
                        {
                            case PropertyConfiguredFeeds:
                                buildConfiguredlistFromXml(kvp.Value);
                                break;
                        }
                    }
                }
            }


        }

        /// <summary>
        /// The server replies with the text of a bool. A reply that does not parse counts as
        /// failure and shows a message, while success reloads the list.
        /// </summary>
        private void readDeleteFeed(object o, wsWebConfigService.ExecuteCompletedEventArgs exeArgs)
        {
            bool result;

            if (!bool.TryParse(exeArgs.Result.Result, out result))
            {
                result = false;
            }

            if (result)
            {
                getConfiguredFeedList();
            }
            else
            {
                ShowMessageBox(new MessageBoxArgs { Text = "Feed Not Deleted", Caption = "Message", Buttons = MessageBoxButton.OK });
            }
        }

        private void readFeedConfig(object o, wsWebConfigService.ExecuteCompletedEventArgs exeArgs)
        {
            // The raw settings text is stored before the blank check. A blank or whitespace-only
            // reply then stops the chain without notifying, leaving the previous form and
            // configuration in place.
            FeedConfig = exeArgs.Result.Result;

            if (FeedConfig.Trim() == string.Empty)
            {
                return;
            }

            NotifyPropertyChanged("FeedConfig");

            // The configuration's FeedForm names the definition to fetch next.
            currentConfiguration = new FeedConfiguration(FeedConfig);
            RequestExecuteOnServer("FeedConfig", "GetFeedDefinition", currentConfiguration.FeedForm, ConfiguredFeeds.SelectedItem.FeedName, readFeedDefinition);
        }

        private void readFeedDefinition(object o, wsWebConfigService.ExecuteCompletedEventArgs exeArgs)
        {
            // A transport error stops the chain here with a message, and the settings panel keeps
            // its current state.
            if (exeArgs.Error != null)
            {
                ShowMessageBox(new MessageBoxArgs { Text = "Cannot access feed form data", Caption = "Feed Configuration", Buttons = MessageBoxButton.OK });
                return;
            }

            FeedForm = exeArgs.Result.Result;
            NotifyPropertyChanged("FeedForm");

            // The definition is applied to the current configuration before the form is requested,
            // so the configuration is ready for binding in readFeedForm.
            currentConfiguration.readFeedDefinition(FeedForm);

            string sRequestMethod;
            // The server returns a different form for authenticated and unauthenticated users.
            if (Authenticated)
            {
                sRequestMethod = "GetFeedFormAuthenticated";
            }
            else
            {
                sRequestMethod = "GetFeedFormUnAuthenticated";
            }

            // The request argument is the form name and the feed name separated by a newline. For
            // example, form "Rss" and feed "News" give "Rss", a newline, then "News".
            var request = new StringBuilder(currentConfiguration.FeedForm);
            request.Append(Environment.NewLine);
            request.Append(ConfiguredFeeds.SelectedItem.FeedName);

            string args = request.ToString();

            RequestExecuteOnServer("FeedConfig", sRequestMethod, args, ConfiguredFeeds.SelectedItem.FeedName, readFeedForm);
        }

        private void readFeedForm(object o, wsWebConfigService.ExecuteCompletedEventArgs exeArgs)
        {
            // Building and binding are tried separately so that the message says whether the form
            // markup or the configuration failed. Either failure hides the settings panel and
            // keeps the previous form control.
            var builder = new FeedFormBuilder();
            try
            {
                // On a build failure, the server's form text is included in the message after the
                // exception text.
                builder.BuildForm(exeArgs.Result.Result);
            }
            catch (Exception ex)
            {
                ShowMessageBox(new MessageBoxArgs
                {
                    Caption = "Feed Form Error",
                    Text = "Invalid Feed Form" + Environment.NewLine + Environment.NewLine + ex.Message + "\n" + exeArgs.Result.Result
                });
                showFeedSettings(false);
                return;
            }

            try
            {
                builder.Bind(currentConfiguration, Authenticated);
            }
            catch (Exception ex)
            {
                ShowMessageBox(new MessageBoxArgs
                {
                    Caption = "Feed Form Error",
                    Text = "Invalid Feed Config" + Environment.NewLine + Environment.NewLine + ex.Message
                });
                showFeedSettings(false);
                return;
            }

            // The control and the advanced parameter list are replaced only after both steps
            // succeed. DoActionSave and DoActionPreview read these values.
            FeedFormControl = builder.FeedFormControl;
            AdvancedParameterList = builder.AdvancedParameterList;
            // Subscribers to OnFeedForm receive the new control to place on the page.
            if (OnFeedForm != null)
            {
                OnFeedForm(FeedFormControl);
            }
            showFeedSettings(true);
        }

        private void readFeedPreview(object o, wsWebConfigService.ExecuteCompletedEventArgs exeArgs)
        {
            // Only the exact text "True" counts as success. Any other reply hides the preview and
            // loading widget and shows an error.
            if (exeArgs.Result.Result != bool.TrueString)
            {
                showPreview(false);
                showLoadingWidget(false);
                ShowMessageBox(new MessageBoxArgs { Text = "An error occurred. The feed cannot be previewed", Caption = "Error" });
                return;
            }

            // The preview page's address is derived by removing the last two path segments from
            // the page's source. For a source ending in "/a/b/c.xap", the first cut gives
            // ".../a/b" and the second ".../a", and the preview page path is appended to that.
            string defaultUrl = System.Windows.Interop.SilverlightHost.Current.Source.OriginalString.Substring(0, System.Windows.Interop.SilverlightHost.Current.Source.OriginalString.LastIndexOf("/"));
            defaultUrl = defaultUrl.Substring(0, defaultUrl.LastIndexOf("/"));
            // The tick count in the query makes each preview URI different, so a browser does not
            // reuse a cached copy of the page.
            defaultUrl += string.Format("/preview/feedpreview.html?nocache={0}", DateTime.Now.Ticks);

            PreviewUri = new Uri(defaultUrl, UriKind.Absolute);
            NotifyPropertyChanged(PropertyPreviewUri);

            showPreview(true);
            showFeedSettings(true);
            showLoadingWidget(false);

            // After the panels are restored, a dialog built with the container is shown for the
            // preview URI.
            PreviewAvailableView dialog = new PreviewAvailableView(PreviewUri);
            UnityContainer.BuildUp(dialog.GetType(), dialog);
            dialog.Show();
        }

        /// <summary>
        /// Same bool reply handling as delete. On success the list reloads, and
        /// WndRenameFeed_Closed has already set selectedFeedName to the new name.
        /// </summary>
        private void readRenameFeed(object o, wsWebConfigService.ExecuteCompletedEventArgs exeArgs)
        {
            bool result;

            if (!bool.TryParse(exeArgs.Result.Result, out result))
            {
                result = false;
            }

            if (result)
            {
                getConfiguredFeedList();
            }
            else
            {
                ShowMessageBox(new MessageBoxArgs { Text = "Feed Not Renamed", Caption = "Message", Buttons = MessageBoxButton.OK });
            }
        }

        /// <summary>
        /// Only a failed or unparsable reply gives feedback. A successful save changes nothing on
        /// the page.
        /// </summary>
        private void readSaveFeed(object o, wsWebConfigService.ExecuteCompletedEventArgs exeArgs)
        {

            bool result;

            if (!bool.TryParse(exeArgs.Result.Result, out result))
            {
                result = false;
            }

            if (result)
            { }
            else
            {
                ShowMessageBox(new MessageBoxArgs { Text = "Feed Settings Not Saved", Caption = "Message", Buttons = MessageBoxButton.OK });
            }
        }

        /// <summary>
        /// Each of these helpers sets a visibility and raises its named notification so that
        /// bindings update.
        /// </summary>
        private void showFeedSettings(bool bShow)
        {
            FeedSettingsVisibility = (bShow) ? Visibility.Visible : Visibility.Collapsed;
            NotifyPropertyChanged(PropertyFeedSettingsVisibility);
        }

        private void showLoadingWidget(bool bShow)
        {
            LoadingWidgetVisibility = (bShow) ? Visibility.Visible : Visibility.Collapsed;
            NotifyPropertyChanged(PropertyLoadingWidgetVisibility);
        }

        private void showPreview(bool bShow)
        {
            PreviewVisibility = (bShow) ? Visibility.Visible : Visibility.Collapsed;
            NotifyPropertyChanged(PropertyPreviewVisibility);
        }

        private void svr_GetConfigCompleted(object sender, GetConfigCompletedClientSideEventArgs e)
        {
            processServerResult(e.Result);
        }

        /// <summary>
        /// Validates the advanced parameters and, if they pass, replaces every advanced entry in
        /// the configuration with the list's entries. It returns false when the save should be
        /// cancelled, after showing the reason.
        /// </summary>
        private bool UpdateFromAdvancedParameters(
            IEnumerable<FeedConfigAdvancedParameter> parameterList,
            FeedConfiguration configuration)
        {
            bool valid = true;
            // Any advanced parameter with an empty or null name cancels the save.
            if (!CheckForEmptyParameterFields(parameterList))
            {
                ShowMessageBox(new MessageBoxArgs
                {
                    Text = " Empty property name(s) found - save cancelled",
                    Caption = "Feed Configuration",
                    Buttons = MessageBoxButton.OK
                });
                valid = false;
            }

            if (valid)
            {
                // Names must be unique within the list and must not match a non-advanced parameter
                // of the configuration. For example, an advanced "Url" is rejected when the
                // configuration already has a standard "Url".
                if (!CheckForDuplicateParameterKeys(parameterList) ||
                    parameterList.Any(p => configuration.Parameters.Any(q => !q.Value.IsAdvanced && q.Key == p.ParamName)))
                {
                    ShowMessageBox(new MessageBoxArgs
                    {
                        Text = " Duplicate property names found - save cancelled",
                        Caption = "Feed Configuration",
                        Buttons = MessageBoxButton.OK
                    });
                    valid = false;
                }

                if (valid)
                {
                    // Advanced parameters that were removed from the list disappear, because only
                    // non-advanced entries are kept before the list is added back. For example,
                    // {Url, OldKey(advanced)} with list [NewKey] becomes {Url, NewKey}.
                    configuration.Parameters =
                        configuration.Parameters.Where(p => !p.Value.IsAdvanced).ToDictionary(
                            p => p.Key, p => p.Value);

                    foreach (FeedConfigAdvancedParameter parameter in parameterList)
                    {
                        if (!string.IsNullOrEmpty(parameter.ParamName))
                        {
                            // A null value is stored as an empty string. Names are already known
                            // to be unique and free of clashes at this point, so Add does not meet
                            // a duplicate key.
                            configuration.Parameters.Add(
                                parameter.ParamName,
                                new FeedParameter { Name = parameter.ParamName, Value = parameter.ParamValue ?? string.Empty, IsAdvanced = true });
                        }
                    }
                }
            }

            return valid;
        }

        /// <summary>
        /// Returns false as soon as one name is null or empty. An empty list passes.
        /// </summary>
        private static bool CheckForEmptyParameterFields(IEnumerable<FeedConfigAdvancedParameter> parameterList)
        {
            bool valid = true;
            foreach (FeedConfigAdvancedParameter parameter in parameterList)
            {
                if (string.IsNullOrEmpty(parameter.ParamName))
                {
                    valid = false;
                    break;
                }
            }

            return valid;
        }

        /// <summary>
        /// Names are compared with the default string equality, which is case-sensitive, so "Key"
        /// and "key" both pass. The loop stops at the first repeat.
        /// </summary>
        private static bool CheckForDuplicateParameterKeys(IEnumerable<FeedConfigAdvancedParameter> parameterList)
        {
            bool valid = true;

            var names = new List<string>();

            foreach (FeedConfigAdvancedParameter parameter in parameterList)
            {
                if (names.Contains(parameter.ParamName))
                {
                    valid = false;
                    break;
                }

                names.Add(parameter.ParamName);
            }

            return valid;
        }


        /// <summary>
        /// On an accepted dialog, the new feed's name is remembered so that the reloaded list
        /// selects it.
        /// </summary>
        private void wndNewFeed_Closed(object sender, EventArgs e)
        {
            var dialog = (NewFeedView)sender;

            if (dialog.DialogResult.Value)
            {
                selectedFeedName = dialog.ViewModel.FeedName;
                getConfiguredFeedList();
            }
        }

        /// <summary>
        /// On an accepted dialog, the server receives an XML document with a rename element holding
        /// the old and new names.
        /// </summary>
        private void WndRenameFeed_Closed(object sender, EventArgs e)
        {
            var dialog = (RenameFeedView)sender;

            if (dialog.DialogResult.Value)
            {
                var configDefinition = new XDocument(
                    new XComment("Rename Feed"),
                    new XElement(
                        "rename",
                        new XElement("old", dialog.ViewModel.OldFeedName),
                        new XElement("new", dialog.ViewModel.NewFeedName)
                        )
                    );

                RequestExecuteOnServer("FeedConfig", "RenameFeedConfig", configDefinition.ToString(), "rename", readRenameFeed);
                // The new name is stored before the server replies, so the reload in
                // readRenameFeed selects the renamed feed.
                selectedFeedName = dialog.ViewModel.NewFeedName;
            }
        }

        /// <summary>
        /// Previews the xport.
        /// </summary>
        /// <param name="tag">The tag. -  URL</param>
        public void PreviewXport(object tag)
        {
            // The tag's string form is sent as the URL to preview. The reply is handled by
            // readFeedPreview, as for configured feeds, and a null tag does nothing.
            if (tag != null)
            {
                string url = tag.ToString();
                RequestExecuteOnServer("FeedConfig", "PreviewXport", url, string.Empty, readFeedPreview);
            }
        }

        private static Func<SelectableXPortFeed, string> SortByTypeSelector()
        {
            return x => x.FeedType;
        }

        private static Func<SelectableXPortFeed, string> SortByNameSelector()
        {
            return x => x.FeedName;
        }

        private static Func<SelectableXPortFeed, string> SortByDescriptionSelector()
        {
            return x => x.Description;
        }

        /// <summary>
        /// Returns !Used, so used feeds (false) sort before unused ones (true).
        /// </summary>
        private static Func<SelectableXPortFeed, bool> SortByUseFeedSelector()
        {
            return x => !x.Used;
        }

        /// <summary>
        /// Applies up to two orderings in turn, the second on the result of the first. Because
        /// OrderBy is stable, the second ordering keeps the first one's order among equal keys.
        /// Does nothing when no catalog is loaded.
        /// </summary>
        private void Sort(Func<SelectableXPortFeed, string> method, Func<SelectableXPortFeed, bool> method2)
        {
            if (ConfiguredXportFeeds == null)
            {
                return;
            }

            if (method != null)
            {
                ConfiguredXportFeeds = ConfiguredXportFeeds.OrderBy(method).ToList();
            }

            if (method2 != null)
            {
                ConfiguredXportFeeds = ConfiguredXportFeeds.OrderBy(method2).ToList();
            }

            NotifyPropertyChanged("ConfiguredXportFeeds");
        }

        /// <summary>
        /// Each public sort re-sorts the whole list by one key and raises a single notification
        /// through Sort.
        /// </summary>
        public void SortByName()
        {
            Sort(SortByNameSelector(), null);
        }

        public void SortByType()
        {
            Sort(SortByTypeSelector(), null);
        }

        public void SortByDescription()
        {
            Sort(SortByDescriptionSelector(), null);
        }

        public void SortByUseFeed()
        {
            Sort(null, SortByUseFeedSelector());
        }
        #endregion
    }
}
