/*
 * View model for a settings page covering an outbound proxy and a list of data retrievers.
 * Properties tagged with ServerModulePropertyMap are tied to a server module and property name,
 * and their setters raise change notifications for the bound view. The AuthorizationType and
 * ProxyExists setters, and AuthenticationChanged, recompute which credential fields are enabled or
 * visible, clear disabled credentials, and raise AuthorizationTypeLoaded. Setting IsXport parses
 * the stored RetrieversXml into RetrieverList and subscribes to each item's request events. Those
 * handlers send a command to the server and then re-request RetrieversXml, which updates existing
 * items in place. Save sends the proxy settings to the server as one XML element.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.IO;
using CALLABEX.IS.Janus.WebConfigServiceConsumer;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.ViewModels;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.wsWebConfigService;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.Services;
using System.Windows.Threading;

namespace JanusViewModels
{
    public class BabelConfigViewModel : BasePageViewModel
    {
        #region Class Data Members
        /// <summary>
        /// Module name sent with every server request from this page and used in most property map
        /// attributes.
        /// </summary>
        private const string BabelConfigModuleName = "BabelConfig";
        /// <summary>
        /// Each constant must equal the name of the public property it stands for, because these
        /// strings are what NotifyPropertyChanged passes to bindings.
        /// </summary>
        static class PropertyNames
        {
            public const string AuthorizationType = "AuthorizationType";
            public const string BabelNotRunningText = "BabelNotRunningText";
            public const string BabelNotRunningTextColor = "BabelNotRunningTextColor";
            public const string BabelServiceIsRunning = "BabelServiceIsRunning";
            public const string Domain = "Domain";
            public const string DomainIsEnabled = "DomainIsEnabled";
            public const string IP = "IP";
            public const string Password = "Password";
            public const string PasswordIsEnabled = "PasswordIsEnabled";
            public const string Port = "Port";
            public const string ProxyExists = "ProxyExists";
            public const string ProxyServerIsEnabled = "ProxyServerIsEnabled";
            public const string ProxyPortIsEnabled = "ProxyPortIsEnabled";
            public const string RetrieverList = "RetrieverList";
            public const string RetrieversXml = "RetrieversXml";
            public const string SaveCancelVisible = "SaveCancelVisible";
            public const string UserName = "UserName";
            public const string UserNameIsEnabled = "UserNameIsEnabled";
            public const string ProxyIpEditVisible = "ProxyIpEditVisible";
            public const string ProxyPortEditVisible = "ProxyPortEditVisible";
            public const string AuthorizationComboVisible = "AuthorizationComboVisible";
            public const string AuthorizationTextBlockVisible = "AuthorizationTextBlockVisible";
            public const string UserNameEditVisible = "UserNameEditVisible";
            public const string PasswordEditVisible = "PasswordEditVisible";
            public const string DomainEditVisible = "DomainEditVisible";
        }
        /// <summary>
        /// Raw XML as received. It is parsed only by UpdateRetrieverList, which runs when IsXport
        /// is set, not when this field changes.
        /// </summary>
        private string retrieversXml = string.Empty;
        /// <summary>
        /// The item whose refresh or delete request was sent last. One field serves every item, so
        /// a second request sent before the first completes sends both feedback messages to the
        /// second item.
        /// </summary>
        private SharedTypes.RetrieverItem retrieverForFeedback;
        private ITimerService timerService;
        private bool xport;
        #endregion
        #region Public Properties

        #region AuthorizationType

        private SharedTypes.AuthorizationType authorizationType;

        /// <summary>
        /// Gets or sets the name of the AuthorizationType for which this property is mapped
        /// </summary>
        [ServerModulePropertyMap(BabelConfigModuleName, PropertyNames.AuthorizationType)]
        public SharedTypes.AuthorizationType AuthorizationType
        {
            get
            {
                return authorizationType;
            }
            set
            {
                // Setting the same value does nothing, so no dependent state is recomputed and no
                // event is raised.
                if (value != authorizationType)
                {
                    authorizationType = value;
                    NotifyPropertyChanged(PropertyNames.AuthorizationType);
                    // The enabled flags must be updated before UpdateCredentialsContent, because
                    // that method clears any credential whose flag is false.
                    UpdateCredentialsIsEnabledState();
                    UpdateCredentialsContent();
                    UpdateIsEnabledNotification();
                    UpdateVisibleNotification();
                    if (AuthorizationTypeLoaded != null)
                        AuthorizationTypeLoaded(this, new AuthorizationTypeEventArgs(authorizationType));
                }
            }
        }

        //Need this to support combobox items
        public IEnumerable<string> AuthorizationTypes { get { return SharedTypes.Enum<SharedTypes.AuthorizationType>.GetNames(); } }

        #endregion  // AuthorizationType

        #region BabelNotRunningText
        public string BabelNotRunningText
        {
            get
            {
                // Null until BabelServiceIsRunning is first set, which gives three states:
                // checking, not running and running.
                if (!babelServiceIsRunningNullable.HasValue)
                    return "Checking for Babel";
                if (!babelServiceIsRunningNullable.Value)
                    return "Babel is not running";
                return "Babel is running";
            }
        }
        #endregion

        #region BabelNotRunningTextColor

        public Brush BabelNotRunningTextColor
        {
            get
            {
                // A new brush is created on every read.
                if (!babelServiceIsRunningNullable.HasValue)
                    return new SolidColorBrush(Colors.Gray);
                if (!babelServiceIsRunningNullable.Value)
                    return new SolidColorBrush(Colors.Red);
                return new SolidColorBrush(Colors.Green);
            }
        }

        #endregion  // BabelNotRunningTextColor

        #region BabelServiceIsRunning

        private bool babelServiceIsRunning;
        private bool? babelServiceIsRunningNullable = null;

        /// <summary>
        /// Gets or sets the name of the BabelServiceIsRunning for which this property is mapped
        /// </summary>
        [ServerModulePropertyMap(BabelConfigModuleName, "BabelServiceIsRunning", (int) RestartKind.BytmanApplication)]
        public bool BabelServiceIsRunning
        {
            get
            {
                return babelServiceIsRunning;
            }
            set
            {
                // No equality check. Every assignment, even of the same value, makes the nullable
                // non-null and raises all three notifications.
                babelServiceIsRunning = value; babelServiceIsRunningNullable = babelServiceIsRunning;
                NotifyPropertyChanged(PropertyNames.BabelNotRunningText);
                NotifyPropertyChanged(PropertyNames.BabelNotRunningTextColor);
                // GetSaveCancelVisible depends on babelServiceIsRunning, so the Save/Cancel
                // visibility must be re-read here.
                NotifyPropertyChanged(PropertyNames.SaveCancelVisible);
            }
        }

        #endregion  // BabelServiceIsRunning

        #region Domain

        private string domain;

        /// <summary>
        /// Gets or sets the name of the Domain for which this property is mapped
        /// </summary>
        [ServerModulePropertyMap(BabelConfigModuleName, PropertyNames.Domain)]
        public string Domain
        {
            get
            {
                return domain;
            }
            set
            {
                if (value != domain)
                {
                    domain = value;
                    NotifyPropertyChanged(PropertyNames.Domain);
                }
            }
        }

        #endregion  // Domain

        #region DomainIsEnabled

        private bool domainIsEnabled;

        public bool DomainIsEnabled
        {
            // Enabled only when the user is authenticated, the authorization type allows a domain,
            // and a proxy is in use.
            get { return Authenticated && domainIsEnabled && proxyExists; }
        }

        #endregion  // DomainIsEnabled

        #region IP

        private string ip;

        /// <summary>
        /// Gets or sets the name of the IP for which this property is mapped
        /// </summary>
        [ServerModulePropertyMap(BabelConfigModuleName, PropertyNames.IP)]
        public string IP
        {
            get
            {
                return ip;
            }
            set
            {
                if (value != ip)
                {
                    ip = value;
                    // Ping runs with the new IP before the change notification. It sends nothing
                    // while PopulatingFromServer is true, so values loaded from the server do not
                    // cause a ping.
                    Ping();
                    NotifyPropertyChanged(PropertyNames.IP);
                }
            }
        }

        #endregion  // IP

        #region PageHelpLink

        public string PageHelpLink
        {
            get {
                const String HDataIntegrationLink = "/help/Content/Data_Integration.htm";
                // Builds the scheme, host and port from the address the application was loaded
                // from. SilverlightHost.Current is only available inside the Silverlight host.
                String httpLink = String.Format
                    ("http://{0}:{1}", System.Windows.Interop.SilverlightHost.Current.Source.Host,System.Windows.Interop.SilverlightHost.Current.Source.Port);

                return httpLink + HDataIntegrationLink;
            }
        }

        #endregion  // PageHelpLink

        #region Password

        private string password;

        /// <summary>
        /// Gets or sets the name of the Password for which this property is mapped
        /// </summary>
        [ServerModulePropertyMap(BabelConfigModuleName, PropertyNames.Password)]
        public string Password
        {
            get
            {
                return password;
            }
            set
            {
                if (value != password)
                {
                    password = value;
                    NotifyPropertyChanged(PropertyNames.Password);
                }
            }
        }

        #endregion  // Password

        #region PasswordIsEnabled

        private bool passwordIsEnabled;

        public bool PasswordIsEnabled
        {
            // Same three conditions as DomainIsEnabled, using the password flag.
            get { return Authenticated && passwordIsEnabled && proxyExists; }
        }

        #endregion  // PasswordIsEnabled

        #region Port

        private uint port;

        /// <summary>
        /// Gets or sets the name of the Port for which this property is mapped
        /// </summary>
        [ServerModulePropertyMap(BabelConfigModuleName, PropertyNames.Port)]
        public uint Port
        {
            get
            {
                return port;
            }
            set
            {
                if (value != port)
                {
                    port = value;
                    NotifyPropertyChanged(PropertyNames.Port);
                }
            }
        }

        #endregion  // Port

        #region ProxyExists

        private bool proxyExists;

        /// <summary>
        /// Gets or sets the name of the ProxyExists for which this property is mapped
        /// </summary>
        [ServerModulePropertyMap(BabelConfigModuleName, PropertyNames.ProxyExists)]
        public bool ProxyExists
        {
            get
            {
                return proxyExists;
            }
            set
            {
                // The side effects inside this block run only on a real change.
                if (value != proxyExists)
                {
                    proxyExists = value;
                    NotifyPropertyChanged(PropertyNames.ProxyExists);
                    UpdateIsEnabledNotification();
                    if (AuthorizationTypeLoaded != null) //Forcing AuthenticationUseServerValue panel to re-evaluate
                        AuthorizationTypeLoaded(this, new AuthorizationTypeEventArgs(authorizationType));
                }
                // These run on every assignment, so UpdateIsEnabledNotification fires twice when
                // the value changes.
                UpdateIsEnabledNotification();
                UpdateVisibleNotification();
            }
        }

        /// <summary>
        /// Both proxy address fields are editable only when authenticated and a proxy is in use.
        /// </summary>
        public bool ProxyServerIsEnabled { get { return Authenticated && proxyExists; } }
        public bool ProxyPortIsEnabled { get { return Authenticated && proxyExists; } }

        #endregion  // ProxyExists

        #region RetrieverList

        private SharedTypes.RetrieverList retrieverList;

        public SharedTypes.RetrieverList RetrieverList
        {
            get { return retrieverList; }
        }

        #endregion  // RetrieverList

        #region IsXport

        /// <summary>
        /// Mapped to a different module from the other properties on this page.
        /// </summary>
        [ServerModulePropertyMap("FeedConfig", "UseXport")]
        public bool IsXport
        {
            get { return xport; }
            // No equality check. Each assignment re-parses retrieversXml and builds a new
            // RetrieverList, so the list reflects whatever RetrieversXml held when IsXport was
            // last set.
            set
            {
                xport = value;
                UpdateRetrieversXml();
            }
        }

        #endregion

        #region RetrieversXml

        [ServerModulePropertyMap(BabelConfigModuleName, PropertyNames.RetrieversXml)]
        public string RetrieversXml
        {
            get
            {
                return retrieversXml;
            }
            set
            {
                // Any different value, including null, replaces the stored field.
                if (retrieversXml != value)
                {
                    // No notification and no parse happen here. The view sees a new value only
                    // after the next IsXport assignment.
                    retrieversXml = value;
                }
            }
        }

        private void UpdateRetrieversXml()
        {
            // A null value shows "RetrieversXml: Null" and a blank value shows "RetrieversXml:
            // Empty". Otherwise the raw XML is shown as received.
            RetrieversXmlReceived = retrieversXml??"RetrieversXml: Null";
            if (RetrieversXmlReceived.Trim() == string.Empty)
                RetrieversXmlReceived = "RetrieversXml: Empty";
            NotifyPropertyChanged(PropertyNames.RetrieversXml);
            NotifyPropertyChanged("RetrieversXmlReceived");
            // UpdateRetrieverList replaces the list object, so RetrieverList must be notified
            // afterwards for the view to re-read it.
            UpdateRetrieverList();
            NotifyPropertyChanged("RetrieverList");
        }

        private void XportCompletion()
        {
            // The loop counts down from Count and indexes i - 1, so removing an item does not
            // shift items not yet visited. When IsXport is true, the item with the first name is
            // dropped; otherwise the item with the second name is dropped. Names must match
            // exactly by ordinal comparison.
            for (int i = RetrieverList.Count; i >= 1; i--)
            {
                if (IsXport)
                {
                    if (string.CompareOrdinal(RetrieverList[i - 1].Name, "FlexData Syndication") == 0)
                        RetrieverList.Remove(RetrieverList[i - 1]);
                }
                else if (string.CompareOrdinal(RetrieverList[i - 1].Name, "Xport Handler") == 0)
                {
                    RetrieverList.Remove(RetrieverList[i - 1]);
                }
            }
            
            
        }

        public string RetrieversXmlReceived { get; set; }

        public string PropertiesLog { get; set; }

        private void AddPropertiesLog(string message)
        {
            // Appends the message and a newline. A null log starts out as empty, because string
            // concatenation treats null as empty.
            PropertiesLog = PropertiesLog + message + Environment.NewLine;
            NotifyPropertyChanged("PropertiesLog");
        }

        #endregion // RetrieversXml

        #region UserName

        private string userName;

        /// <summary>
        /// Gets or sets the name of the UserName for which this property is mapped
        /// </summary>
        [ServerModulePropertyMap(BabelConfigModuleName, PropertyNames.UserName)]
        public string UserName
        {
            get
            {
                return userName;
            }
            set
            {
                if (value != userName)
                {
                    userName = value;
                    NotifyPropertyChanged(PropertyNames.UserName);
                }
            }
        }

        #endregion  // UserName

        #region UserNameIsEnabled

        private bool userNameIsEnabled;

        public bool UserNameIsEnabled
        {
            get { return Authenticated && userNameIsEnabled && proxyExists; }
        }

        #endregion  // UserNameIsEnabled

        #region ProxyIpEditVisible

        public bool ProxyIpEditVisible
        {
            get { return proxyExists; }
        }

        #endregion  // ProxyIpEditVisible

        #region ProxyPortEditVisible

        public bool ProxyPortEditVisible
        {
            get { return proxyExists; }
        }

        #endregion  // ProxyPortEditVisible

        #region AuthorizationComboVisible

        public bool AuthorizationComboVisible
        {
            // The combo box is shown when authenticated, and the read-only text block (next
            // property) is shown otherwise. Both require a proxy.
            get { return proxyExists && Authenticated; }
        }

        #endregion  // AuthorizationComboVisible

        #region AuthorizationTextBlockVisible

        public bool AuthorizationTextBlockVisible
        {
            get { return proxyExists && !Authenticated; }
        }

        #endregion  // AuthorizationTextBlockVisible

        #region UserNameEditVisible

        public bool UserNameEditVisible
        {
            get { return proxyExists; }
        }

        #endregion  // UserNameEditVisible

        #region PasswordEditVisible

        public bool PasswordEditVisible
        {
            get { return proxyExists; }
        }

        #endregion  // PasswordEditVisible

        #region DomainEditVisible

        public bool DomainEditVisible
        {
            // The domain field appears only for Active_Directory. Basic authorization hides it.
            get { return proxyExists && AuthorizationType == SharedTypes.AuthorizationType.Active_Directory; }
        }

        #endregion  // DomainEditVisible

        #endregion  // Public Properties

        #region Events
        /// <summary>
        /// Set FeedbackText = String.Empty to clear
        /// </summary>
        public event EventHandler<EventArgs> RefreshFeedbackRequested;

        public event EventHandler<AuthorizationTypeEventArgs> AuthorizationTypeLoaded;
        #endregion  // Events

        #region Public Methods
        /// <summary>
        /// Save current edits
        /// </summary>
        public override void Save()
        {
            // The restart flag is updated before the request is sent. The callback only reports
            // errors.
            UpdateRestartRequired();
            RequestExecuteOnServer(BabelConfigModuleName, "Save",
                GetPropertiesAsXml().ToString(), String.Empty,(s,e)=>SaveComplete(s,e));
        }

        private static void SaveComplete(object sender,ExecuteCompletedEventArgs ea)
        {
            var result = ea.Result;
            // Only a result whose text starts with "Error" is shown. A null result, or any other
            // text, produces no message.
            if (result != null && result.Result != null && result.Result.StartsWith("Error"))
                MessageBox.Show(result.Result);
        }
        #endregion  // Public Methods

        #region Protected Methods

        /// <summary>
        /// Called when Authenticated changes
        /// </summary>
        /// <param name="authenticated"></param>
        protected override void AuthenticationChanged(bool authenticated)
        {
            // Recomputes the same credential state as the AuthorizationType setter, then passes
            // the new flag to the current retriever list, if one exists.
            base.AuthenticationChanged(authenticated);
            UpdateCredentialsIsEnabledState();
            UpdateCredentialsContent();
            UpdateIsEnabledNotification();
            UpdateVisibleNotification();
            if (retrieverList != null)
                retrieverList.Authenticated = authenticated;
            if (AuthorizationTypeLoaded != null)
                AuthorizationTypeLoaded(this, new AuthorizationTypeEventArgs(authorizationType));

        }

        protected override RestartKind GetRequiredRestartKind()
        {
            return RestartKind.BytmanSystem;
        }

        /// <summary>
        /// Returns true iff the SaveCancel buttons should be enabled
        /// </summary>
        /// <returns></returns>
        protected override bool GetSaveCancelVisible()
        {
            // Save and Cancel stay hidden while the service is not reported as running, whatever
            // the base class decides.
            return (base.GetSaveCancelVisible() && babelServiceIsRunning);
        }

        /// <summary>
        /// Populates all properties from server assuming no edits have been made
        /// </summary>
        protected override void PopulateFromServer()
        {
            // With no network, nothing is loaded and nothing here retries later.
            if (IsNetworkAvailable)
                base.PopulateFromServer();
        }
        #endregion  // Protected Methods

        #region Rtieever Control Actions
        private void DeleteAllDataComplete(object sender, ExecuteCompletedEventArgs e)
        {
            // A new timer is created for each completion, and each timer clears the feedback after
            // 10 seconds and then stops itself.
            if (retrieverForFeedback != null)
            {
                retrieverForFeedback.FeedbackText = "Data Deleted...";
                var xpTimer = new DispatcherTimer {Interval = new TimeSpan(0, 0, 10)};
                xpTimer.Tick += FeedbackTimerTick;
                xpTimer.Start();
            }
            // Re-requesting the XML updates the item statuses after the server-side delete.
            RefreshRetrieversXml();
        }

        private XElement GetPropertiesAsXml()
        {
            // Produces one element with seven attributes, for example useproxy="true", taken from
            // the lowercased "True". The ip, userName, password and domain fields must not be null
            // here, because XAttribute rejects a null value.
            return new XElement("proxyserver",
                                   new XAttribute("useproxy", proxyExists.ToString().ToLower()),
                                   new XAttribute("ipaddress", ip),
                                   new XAttribute("port", port.ToString()),
                                   new XAttribute("username", userName),
                                   new XAttribute("password", password),
                                   new XAttribute("domain", domain),
                                   new XAttribute("authorizationtype", authorizationType.ToString()));
        }

        private void Ping()
        {
            // Sends the current proxy settings with the server's ping operation and ignores the
            // reply.
            if (!PopulatingFromServer)
                RequestExecuteOnServer(BabelConfigModuleName, "PingGoogle",
                GetPropertiesAsXml().ToString(), String.Empty, null);
        }

        private void RefreshComplete(object sender, ExecuteCompletedEventArgs e)
        {
            if (retrieverForFeedback != null)
            {
                retrieverForFeedback.FeedbackText = "Data Refreshed...";
                var xpTimer = new DispatcherTimer {Interval = new TimeSpan(0, 0, 10)};
                xpTimer.Tick += FeedbackTimerTick;
                xpTimer.Start();
            }
            RefreshRetrieversXml();
        }

        private void FeedbackTimerTick(Object sender,EventArgs e)
        {
            // Clears the feedback of whichever item is current when the timer ticks, which may not
            // be the item the timer was started for.
            retrieverForFeedback.FeedbackText = String.Empty;

            var xpTimer = sender as DispatcherTimer;
            if (xpTimer != null)
            {
                xpTimer.Stop();
            }
        }

        private void RefreshFeedbackRefresh()
        {
            if (RefreshFeedbackRequested != null)
                RefreshFeedbackRequested(this, EventArgs.Empty);
        }

        /// <summary>
        /// Deserializes the new XML and copies eight status fields onto existing items with the
        /// same name. New names are ignored, items missing from the XML are kept, and nothing
        /// happens if retrieverList is null. Keeping the same objects preserves their bindings and
        /// event subscriptions.
        /// </summary>
        private void RefreshRetrieverList(string newXml)
        {
            var stringReader = new StringReader(newXml);
            var serializer = new XmlSerializer(typeof(SharedTypes.RetrieverList));
            var list = (SharedTypes.RetrieverList)serializer.Deserialize(stringReader);
            foreach (var retr in list)
            {
                if (retrieverList != null)
                {
                    var existingRetriev = retrieverList.FindRetriever(retr.Name);
                    if (existingRetriev != null)
                    {
                        existingRetriev.ActiveStatus = retr.ActiveStatus;
                        existingRetriev.CurrentStatus = retr.CurrentStatus;
                        existingRetriev.CursorName = retr.CursorName;
                        existingRetriev.LastExecuteTime = retr.LastExecuteTime;
                        existingRetriev.PlayListMessageCount = retr.PlayListMessageCount;
                        existingRetriev.PlayListName = retr.PlayListName;
                        existingRetriev.PollingFrequency = retr.PollingFrequency;
                        existingRetriev.TemplateDefinition = retr.TemplateDefinition;
                    }
                }
            }
        }

        private void RefreshRetrieversXml()
        {
            // Requests only the RetrieversXml parameter of this module, and
            // RetrieversXmlRefreshCompleted handles the reply.
            var names = new ArrayOfString { "RetrieversXml" };
            var requests = new List<ConfigModuleRequestParameters>
                               {new ConfigModuleRequestParameters {ModuleName=BabelConfigModuleName,Params=names}};

            RequestDataFromServer(requests, RetrieversXmlRefreshCompleted);
        }

        private void RefreshRetrieversXmlHandler(object sender,ExecuteCompletedEventArgs e)
        {
            RefreshRetrieversXml();
        }

        void retriever_DeleteAllDataRequested(object sender, SharedTypes.RetrieverItemEventArgs e)
        {
            retrieverForFeedback = e.Retriever;
            // Sends the empty-retriever command with the item name as its only parameter.
            RequestExecuteOnServer(BabelConfigModuleName, "EmptyRetriever",
                                         e.Retriever.Name, string.Empty,
                                         DeleteAllDataComplete);
        }

        void retriever_RefreshRequested(object sender, SharedTypes.RetrieverItemEventArgs e)
        {
            retrieverForFeedback = e.Retriever;
            // Sends the test command for the item, and the completion shows "Data Refreshed..." on
            // it.
            RequestExecuteOnServer(BabelConfigModuleName, "TestRetriever",
                                         e.Retriever.Name, string.Empty,
                                         RefreshComplete);
        }

        void retriever_SetPollingFrequencyRequested(object sender, SharedTypes.RetrieverItemEventArgs e)
        {
            var splitChar = Environment.NewLine;
            // Sends the name and frequency in one string separated by a newline, for example a
            // name, then a newline, then 60.
            var procedureParams = e.Retriever.Name + splitChar + e.Retriever.PollingFrequency;
            RequestExecuteOnServer(BabelConfigModuleName, "UpdatePollingFrequency",
                                         procedureParams, string.Empty,
                                         RefreshRetrieversXmlHandler);
        }

        void retriever_StopStartRequested(object sender, SharedTypes.RetrieverItemEventArgs e)
        {
            // Compares against the exact string "True". Any other status, including null, sends a
            // start command instead of a stop command.
            if (e.Retriever.ActiveStatus == "True")
            {
                RequestExecuteOnServer(BabelConfigModuleName, "StopRetriever",
                                         e.Retriever.Name, string.Empty,
                                         RefreshRetrieversXmlHandler);
            }
            else
            {
                RequestExecuteOnServer(BabelConfigModuleName, "StartRetriever",
                                         e.Retriever.Name, string.Empty,
                                         RefreshRetrieversXmlHandler);                
            }
        }

        /// <summary>
        /// Handles completion of request for RetrieversXml
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RetrieversXmlRefreshCompleted(object sender, GetConfigCompletedClientSideEventArgs e)
        {
            // Only the first module in the reply is read, and its RetrieversXml value goes to
            // RefreshRetrieverList.
            if (e != null && e.Result.Count > 0)
            {
                var module = e.Result[0];
                if (module.ParamValues.Count > 0)
                {
                    RefreshRetrieverList(module.ParamValues["RetrieversXml"]);
                }
            }
        }

        private void TimerRefreshRetrieversXmlHandler(object sender, TimerCallbackEventArgs e)
        {
            // Runs the same refresh as after a retriever command.
            RefreshRetrieversXml();
        }

        #endregion Rtieever Control Actions

        #region Private Methods

        private void UpdateCredentialsContent()
        {
            // Writes the fields directly, so no change notification is raised for the cleared
            // values.
            if (!userNameIsEnabled)
                userName = string.Empty;
            if (!passwordIsEnabled)
                password = string.Empty;
            if (!domainIsEnabled)
                domain = string.Empty;
        }
        private void UpdateCredentialsIsEnabledState()
        {
            // Only the Basic and Active_Directory values change the flags. Any other value leaves
            // the previous flags in place.
            switch (authorizationType)
            {
                case SharedTypes.AuthorizationType.Basic:
                    userNameIsEnabled = true;
                    passwordIsEnabled = true;
                    domainIsEnabled = false;
                    break;
                case SharedTypes.AuthorizationType.Active_Directory:
                    userNameIsEnabled = true;
                    passwordIsEnabled = true;
                    domainIsEnabled = true;
                    break;
            }
        }
        private void UpdateIsEnabledNotification()
        {
            NotifyPropertyChanged(PropertyNames.UserNameIsEnabled);
            NotifyPropertyChanged(PropertyNames.PasswordIsEnabled);
            NotifyPropertyChanged(PropertyNames.DomainIsEnabled);
            NotifyPropertyChanged(PropertyNames.ProxyServerIsEnabled);
            NotifyPropertyChanged(PropertyNames.ProxyPortIsEnabled);
        }

        private void UpdateVisibleNotification()
        {
            NotifyPropertyChanged(PropertyNames.ProxyIpEditVisible);
            NotifyPropertyChanged(PropertyNames.ProxyPortEditVisible);
            NotifyPropertyChanged(PropertyNames.AuthorizationComboVisible);
            NotifyPropertyChanged(PropertyNames.AuthorizationTextBlockVisible);
            NotifyPropertyChanged(PropertyNames.UserNameEditVisible);
            NotifyPropertyChanged(PropertyNames.PasswordEditVisible);
            NotifyPropertyChanged(PropertyNames.DomainEditVisible);
        }

        private void UpdateRetrieverList()
        {
            // Null or blank XML sets the list to null rather than to an empty list.
            if (retrieversXml == null || retrieversXml.Trim() == string.Empty)
            {
                retrieverList = null;
                return;
            }
            var stringReader = new StringReader(retrieversXml);
            var serializer = new XmlSerializer(typeof (SharedTypes.RetrieverList));
            retrieverList = (SharedTypes.RetrieverList) serializer.Deserialize(stringReader);
            // Filtering runs before the Authenticated flag is set and before events are
            // subscribed, so removed items get no handlers.
            XportCompletion();
            retrieverList.Authenticated = Authenticated;

            // Each parse creates new items and subscribes to them. Items from the previous list
            // are dropped without being unsubscribed.
            foreach (SharedTypes.RetrieverItem retrieverItem in retrieverList)
            {
                retrieverItem.RefreshRequested += retriever_RefreshRequested;
                retrieverItem.DeleteAllDataRequested += retriever_DeleteAllDataRequested;
                retrieverItem.StopStartRequested += retriever_StopStartRequested;
                retrieverItem.SetPollingFrequencyRequested += retriever_SetPollingFrequencyRequested;
            }
        }

        #endregion  // Private Methods
    }
}
