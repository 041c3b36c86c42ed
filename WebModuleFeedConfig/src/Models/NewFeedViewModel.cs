/*
 * Runs the dialog that creates a new feed. On population it asks the server for the available
 * feeds and for the feeds already configured. Replies are routed by key or method name to parsers
 * that fill AvailableFeeds and ExistingFeeds. Pressing OK sets off a chain of steps. The trimmed
 * name is first checked against the existing feeds, and then the selected feed's definition is
 * fetched. From that reply a default configuration is built and sent to SaveConfigSettings, and
 * the boolean reply to the save either closes the dialog or shows a message.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Runtime.CompilerServices;
using CALLABEX.IS.Janus.WebConfigServiceConsumer;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.ViewModels;
using JanusViewModels;
using SilverlightCoreClasses;
using System.Xml.Linq;
using wsWebConfigService = CALLABEX.IS.Janus.WebConfigServiceConsumer.wsWebConfigService;

namespace WebModuleFeedConfig.Models
{
    public class NewFeedViewModel : BaseChildWindowViewModel
    {
        public SelectableCollection<SelectableFeed> AvailableFeeds { get; set; }
        /// <summary>
        /// Set only by buildConfiguredlistFromXml and handed to the name validator in DoActionOk.
        /// It stays as it was when the server sends an empty string.
        /// </summary>
        protected IEnumerable<SelectableFeed> ExistingFeeds;
        public String FeedName { get; set; }
        
        public bool AreFeedsAvailable
        {
            // True only when the collection exists and holds at least one feed. The property has
            // no setter, so the available-feeds parser raises its change notice.
            get { return AvailableFeeds != null && AvailableFeeds.Items.Count() > 0; }
        }

        protected override RestartKind GetRequiredRestartKind()
        {
            // Creating a feed needs no restart.
            return RestartKind.none;
        }

        protected override void PopulateFromServer()
        {
            if (IsNetworkAvailable)
            {
                // Both requests share svr_GetConfigCompleted. Each reply is dispatched by its own
                // parameter key, so the order in which they return does not matter.
                getAvailableFeedList();
                getConfiguredFeedList();
            }
        }
        private void getAvailableFeedList()
        {
            // The reply comes back under the same "AvailableFeeds" key, which processServerResult
            // uses to pick the parser.
            var parms = BasePageViewModel.NewServerGetRequest("FeedConfig", String.Empty, "AvailableFeeds", null);
            RequestDataFromServer(parms, svr_GetConfigCompleted);
        }

        private void getConfiguredFeedList()
        {
            var parms = BasePageViewModel.NewServerGetRequest("FeedConfig", String.Empty, "ConfiguredFeeds", null);
            RequestDataFromServer(parms, svr_GetConfigCompleted);
        }
        /// <summary>
        /// Get replies carry a collection of module parameter sets, while execute replies carry one
        /// result, so each kind has its own processor.
        /// </summary>
        private void svr_GetConfigCompleted(object sender, GetConfigCompletedClientSideEventArgs e)
        {
            processServerResult(e.Result);
        }
        private void svr_ExecuteCompleted(object sender, wsWebConfigService.ExecuteCompletedEventArgs e)
        {
            processServerExeResult(e.Result);
        }
        /// <summary>
        /// Only sets for module "FeedConfig" are read. Each key/value pair goes to the parser named
        /// by its key, and unknown keys are ignored. A set that holds both "AvailableFeeds" and
        /// "ConfiguredFeeds" fills both lists in one pass.
        /// </summary>
        private void processServerResult(ObservableCollection<ConfigModuleParameters> result)
        {
            foreach (ConfigModuleParameters item in result)
            {
                if (item.ModuleName == "FeedConfig")
                {
                    foreach (var kv in item.ParamValues)
                    {
                        switch (kv.Key)
                        {
                            case "AvailableFeeds":
                                buildAvailableFeedsFromXml(kv.Value);
                                break;
                            case "ConfiguredFeeds":
                                buildConfiguredlistFromXml(kv.Value);
                                break;
                            case "GetFeedDefinition":
                                procesFeedDefinition(kv.Value);
                                break;
                            case "SaveConfigSettings":
                                readSaveFeed(kv.Value);
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works like processServerResult but routes on the executed method name. This is how the
        /// GetFeedDefinition and SaveConfigSettings replies reach the same parsers.
        /// </summary>
        private void processServerExeResult(wsWebConfigService.RemoteExecuteResult exeResult)
        {
            if (exeResult.ModuleName == "FeedConfig")
            {
                switch (exeResult.MethodName)
                {
                    case "AvailableFeeds":
                        buildAvailableFeedsFromXml(exeResult.Result);
                        break;
                    case "ConfiguredFeeds":
                        buildConfiguredlistFromXml(exeResult.Result);
                        break;
                    case "GetFeedDefinition":
                        procesFeedDefinition(exeResult.Result);
                        break;
                    case "SaveConfigSettings":
                        readSaveFeed(exeResult.Result);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Expects a root "Feeds" element holding "Feed" elements. Each feed's text gives the name,
        /// and its id and type attributes give FeedID and FeedType. For example,
        /// &lt;Feeds&gt;&lt;Feed id="1" type="t"&gt;News&lt;/Feed&gt;&lt;/Feeds&gt; yields one feed
        /// named News. An empty string keeps the previous collection.
        /// </summary>
        private void buildAvailableFeedsFromXml(string sAvailableFeedsXml)
        {
            if (sAvailableFeedsXml.Length > 0)
            {
                var doc = XDocument.Parse(sAvailableFeedsXml);

                IEnumerable<SelectableFeed> availableFeeds =
                    from feed in doc.Elements("Feeds").Elements("Feed")
                    select new SelectableFeed
                    {
                        FeedName = feed.Value,
                        FeedID = feed.Attribute("id").Value,
                        FeedType = feed.Attribute("type").Value,

                    };
                AvailableFeeds = new SelectableCollection<SelectableFeed>(availableFeeds);
            }
            // Raised even when nothing was parsed, so bound controls refresh either way.
            NotifyPropertyChanged("AvailableFeeds");
            NotifyPropertyChanged("AreFeedsAvailable");
        }
        private void buildConfiguredlistFromXml(string sConfiguredFeedsXml)
        {
            if (sConfiguredFeedsXml.Length < 1)
            {
                return;
            }
            var doc = XDocument.Parse(sConfiguredFeedsXml);
            // This query is deferred, so new SelectableFeed objects carrying only name and id are
            // built each time ExistingFeeds is enumerated.
            ExistingFeeds =
                from feed in doc.Elements("Feeds").Elements("Feed")
                select new SelectableFeed
                {
                    FeedName = feed.Value,
                    FeedID = feed.Attribute("id").Value
                };
        }
        private void procesFeedDefinition(string sFeedDefinition)
        {
            // The definition becomes a default configuration named after the user's FeedName. It
            // is serialized to XML and sent to SaveConfigSettings as "New", and the reply returns
            // through svr_ExecuteCompleted to readSaveFeed.
            App_Code.FeedConfiguration feedConfiguration = App_Code.FeedConfiguration.DefaultConfigFromFeedDef(sFeedDefinition, FeedName);
            RequestExecuteOnServer("FeedConfig", "SaveConfigSettings", feedConfiguration.ToXmlDocument().ToString(), "New", svr_ExecuteCompleted);
        }


        private void readSaveFeed(string value)
        {
            bool isSavedSuccessfully;
            // A reply that does not parse as a boolean counts as failure, so only a parsed true
            // closes the dialog with a positive result.
            if (!Boolean.TryParse(value, out isSavedSuccessfully))
            {
                isSavedSuccessfully = false;
            }
            if (isSavedSuccessfully)
            {
                SetDialogResult(true);
            }
            else
            {
                ShowMessageBox(new MessageBoxArgs() { Text = "Feed Settings Not Saved", Caption = "Message" });
            }
        }



        public void DoActionCancel()
        {
            SetDialogResult(false);
        }

        public void DoActionOk()
        {
            // A null, empty or whitespace-only name is rejected before any server call.
            if (FeedName == null || FeedName.Trim() == String.Empty)
            {
                ShowMessageBox(new MessageBoxArgs() { Text = "Please enter a name", Caption = "Error" });
                return;
            }
            // The trimmed name is stored back, so validation and the later configuration use the
            // same value; for example, "  News " becomes "News".
            FeedName = FeedName.Trim();
            App_Code.FeedNameValidator ntval = new WebModuleFeedConfig.App_Code.FeedNameValidator(this.ExistingFeeds);
            ntval.Validate(FeedName, true);
            if (!ntval.IsValid)
            {
                ShowMessageBox(new MessageBoxArgs() { Text = ntval.ErrorMessage, Caption = "Error" });
                return;
            }

            // Starts the save chain by sending the selected feed's id to GetFeedDefinition, whose
            // reply is handled by procesFeedDefinition.
            RequestExecuteOnServer("FeedConfig", "GetFeedDefinition", this.AvailableFeeds.SelectedItem.FeedID, "New", svr_ExecuteCompleted);
        }
    }
}
