/*
 * Backs a rename-feed popup: when the network is available it requests the FeedConfig module's
 * ConfiguredFeeds value, parses the returned XML into SelectableFeed rows and keeps them in
 * ExistingFeeds. DoActionOk rejects a name equal to the old one, a blank name, or one
 * FeedNameValidator refuses against those rows, showing an error box each time; otherwise it
 * closes with a true result, while Cancel closes with false. ExistingFeeds stays null until a
 * reply has been parsed.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using CALLABEX.IS.Janus.WebConfigServiceConsumer;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.ViewModels;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.wsWebConfigService;
using WebModuleFeedConfig.App_Code;

namespace WebModuleFeedConfig.Models
{
    // Popup view model: fetches the configured feed list so the rename
    // can be validated (name must differ, must not clash with an
    // existing feed name).
    public class RenameFeedViewModel : BaseChildWindowViewModel
    {
        public string OldFeedName { get; set; }
        public string NewFeedName { get; set; }

        // Popup; the popup itself doesn't require a backend restart.
        protected override JanusViewModels.RestartKind GetRequiredRestartKind() { return JanusViewModels.RestartKind.None; }

        // The uniqueness-check list returned by the ConfiguredFeeds
        // request, consumed by the OK-button validation.
        protected IEnumerable<SelectableFeed> ExistingFeeds;

        /// <summary>
        /// Offline, no request is sent, so ExistingFeeds stays null and is handed to the validator
        /// as such.
        /// </summary>
        protected override void PopulateFromServer()
        {
            if (IsNetworkAvailable)
                getConfiguredFeedList();
        }

        private void getConfiguredFeedList()
        {
            ObservableCollection<ConfigModuleRequestParameters> requestParms =
                BasePageViewModel.NewServerGetRequest("FeedConfig", string.Empty, "ConfiguredFeeds", null);

            // The reply arrives later through svr_GetConfigCompleted, not as a return value.
            RequestDataFromServer(requestParms, svr_GetConfigCompleted);
        }

        void svr_GetConfigCompleted(object sender, GetConfigCompletedClientSideEventArgs e)
        {
            processServerResult(e.Result);
        }

        void svr_ExecuteCompleted(object sender, ExecuteCompletedEventArgs e)
        {
            processServerExeResult(e.Result);
        }

        void processServerResult(ObservableCollection<ConfigModuleParameters> result)
        {
            // Only FeedConfig's ConfiguredFeeds entry is used; other modules and keys are skipped,
            // and if the entry appears twice the last one parsed wins.
            foreach (ConfigModuleParameters module in result)
            {
                if (module.ModuleName == "FeedConfig")
                {
                    foreach (KeyValuePair<string, string> r in module.ParamValues)
                    {
                        switch (r.Key)
                        {
                            case "ConfiguredFeeds":
                                buildConfiguredlistFromXml(r.Value);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors processServerResult for execute replies: only FeedConfig results for method
        /// ConfiguredFeeds are parsed.
        /// </summary>
        void processServerExeResult(RemoteExecuteResult exeResult)
        {
            if (exeResult.ModuleName == "FeedConfig")
            {
                switch (exeResult.MethodName)
                {
                    case "ConfiguredFeeds":
                        buildConfiguredlistFromXml(exeResult.Result);
                        break;
                }
            }
        }

        private void buildConfiguredlistFromXml(string sConfiguredFeedsXml)
        {
            // An empty reply keeps whatever list was parsed before.
            if (sConfiguredFeedsXml.Length < 1)
                return;
            var doc = XDocument.Parse(sConfiguredFeedsXml);
            // Deferred query, so the XML is walked each time ExistingFeeds is enumerated;
            // <Feeds><Feed id="7">News</Feed></Feeds> yields one row with FeedID "7" and FeedName
            // "News", and a Feed without an id attribute throws at enumeration.
            this.ExistingFeeds = from feed in doc.Elements("Feeds").Elements("Feed")
                                 select new SelectableFeed { FeedName = feed.Value, FeedID = feed.Attribute("id").Value };
        }

        public void DoActionCancel()
        {
            SetDialogResult(false);
        }

        public void DoActionOk()
        {
            // Compared before trimming and case-sensitively, so " News" against "News" passes
            // here; two nulls count as equal and get this message, not the empty-name one.
            if (NewFeedName == OldFeedName)
            {
                ShowMessageBox(new MessageBoxArgs { Text = "Old feed name and New feed name are the same. They must be different to be valid", Caption = "Error" });
                return;
            }

            if (NewFeedName == null || NewFeedName.Trim() == string.Empty)
            {
                ShowMessageBox(new MessageBoxArgs { Text = "Please enter a name", Caption = "Error" });
                return;
            }
            // Stored back so a successful close exposes the trimmed name.
            NewFeedName = NewFeedName.Trim();
            var validator = new FeedNameValidator(ExistingFeeds);
            validator.Validate(NewFeedName, true);
            // The validator reports through IsValid and ErrorMessage rather than a return value.
            if(!validator.IsValid)
            {
                ShowMessageBox(new MessageBoxArgs { Text = validator.ErrorMessage, Caption = "Error" });
                return;
            }

            SetDialogResult(true);
        }
    }
}
