/*
 * Backs the serial (RS-232) control settings page, holding each port setting and exchanging it
 * with the server's Rs232Control module through asynchronous RequestExecuteOnServer calls whose
 * completion callbacks carry each flow forward. Loading first asks the server whether the port is
 * active, and only then runs the base population, rebuilds the protocol list and fetches the
 * active protocol. Applying a protocol sets the local active flag, sends it to the server, and on
 * completion refreshes or blanks the settings. The single flow-control choice and its three
 * DTR/RTS/Xon-Xoff parts are kept consistent in both directions. The fields active and
 * authenticatedActive, together with the two visibility fields, are shared by the page's
 * visibility properties and are recomputed whenever activity or authentication changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using CALLABEX.IS.Janus.WebConfigServiceConsumer;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.ViewModels;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.wsWebConfigService;
using SharedTypes;
using System.Windows;
using System.Windows.Threading;

namespace JanusViewModels
{
    /// <summary>
    /// Derived values are cached in fields rather than computed on read, so every setter here must
    /// call the matching Notify helper, or bound views will keep showing stale state.
    /// </summary>
    public class Rs232ControlViewModel : BasePageViewModel
    {
        #region Private Consts

        /// <summary>
        /// Names raised in change notifications; each must match a public property's name exactly,
        /// or the binding for that property won't refresh.
        /// </summary>
        private static class PropertyNames
        {
            public const string Active = "Active";
            public const string ActiveProtocol = "ActiveProtocol";
            public const string AuthenticatedActive = "AuthenticatedActive";
            public const string AuthenticatedVisibilityActive = "AuthenticatedVisibilityActive";
            public const string BaudRate = "BaudRate";
            public const string BaudRateCustom = "BaudRateCustom";
            public const string BaudRateText = "BaudRateText";
            public const string ComPort = "ComPort";
            public const string DataBits = "DataBits";
            public const string FlowControl = "FlowControl";
            public const string FlowControlDtr = "FlowControlDtr";
            public const string FlowControlRts = "FlowControlRts";
            public const string FlowControlXonXoff = "FlowControlXonXoff";
            public const string LogCommunication = "LogCommunication";
            public const string LogNeeded = "LogNeeded";
            public const string Parity = "Parity";
            public const string ProtocolItems = "ProtocolItems";
            public const string ProtocolItemsFlatList = "ProtocolItemsFlatList";
            public const string SaveCancelVisibleActive = "SaveCancelVisibleActive";
            public const string SettingsEnabled = "SettingsEnabled";
            public const string SettingsVisibility = "SettingsVisibility";
            public const string SettingsVisibilityInverted = "SettingsVisibilityInverted";
            public const string StopBits = "StopBits";
            public const string TimeOut = "TimeOut";
            public const string UnAuthenticatedVisibilityActive = "UnAuthenticatedVisibilityActive";
            public const string UploadFeedback = "UploadFeedback";
            public const string AvailableComPorts = "AvailableComPorts";
        }

        #endregion

        #region Private Types

        #endregion

        #region Private Static Variables

        #endregion

        #region Private Instance Fields

        /// <summary>
        /// Module name used by the attributes and most server requests; InitializeProtocolItems
        /// repeats the same literal in a local variable, so the two must be changed together.
        /// </summary>
        private const string Rs232ControlModuleName = "Rs232Control";

        /// <summary>
        /// True when the server reports the port as enabled or a non-"Disabled" protocol has been
        /// applied; combined with Authenticated to decide what the page shows.
        /// </summary>
        private bool active;

        private string activeProtocol;

        private int baudRate;

        /// <summary>
        /// Raw custom flag; the public BaudRateCustom ANDs it with Authenticated and active, while
        /// BaudRateText reads it unfiltered.
        /// </summary>
        private bool baudRateCustom;

        private readonly ObservableCollection<string> baudRateItems = new ObservableCollection<string>();

        private bool authenticatedActive;

        /// <summary>
        /// Starts Collapsed, while unAuthenticatedVisibilityActive starts at the enum's default
        /// (Visible), so before the first update the signed-out view is the visible one.
        /// </summary>
        private Visibility authenticatedVisibilityActive = Visibility.Collapsed;

        private int comPort;

        private string dataBits;

        private FileInfo fileToUpload;

        private string flowControl;

        private string flowControlDtr;

        private string flowControlRts;

        private string flowControlXonXoff;

        private int logCommunication;

        private bool logNeeded;

        private string parity;

        private readonly ObservableCollection<string> protocolItems = new ObservableCollection<string>();

        private string stopBits;

        private int timeOut;

        private Visibility unAuthenticatedVisibilityActive;

        /// <summary>
        /// Display text for each combined flow-control mode; filled in the constructor and read by
        /// indexer, so any missing key throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<Rs232FlowControl, string> flowControlItems =
            new Dictionary<Rs232FlowControl, string>();

        /// <summary>
        /// Comma-separated copy of protocolItems, rebuilt only in GetProtocolsComplete.
        /// </summary>
        private string protocolItemsFlatList;

        private string availablecomports;

        #endregion

        #region Constructors

        /// <summary>
        /// Both lookup lists must be filled before any baud-rate or flow-control value is set,
        /// since the setters test membership and index into them.
        /// </summary>
        public Rs232ControlViewModel()
        {
            InitializeBaudRateItems();

            InitializeFlowControlItems();
        }

        #endregion

        #region Public Events

        #endregion

        #region Public Properties

        public bool Active
        {
            get
            {
                return active;
            }
            set
            {
                // No equality check: every assignment, even of the same value, sends a new
                // GetProtocols request and raises all active-dependent notifications.
                active = value;
                InitializeProtocolItems();
                UpdateActiveDependentProperties();
                NotifyActiveDependentProperties();
            }
        }

        /// <summary>
        /// Signed in with the port active, this gives the visible state; otherwise the hidden one,
        /// as SettingsEnabled does.
        /// </summary>
        private void UpdateActiveDependentProperties()
        {
            // The three fields are written directly, without their setters, so callers must follow
            // this with NotifyActiveDependentProperties when the view needs updating.
            if (Authenticated && active)
            {
                authenticatedActive = true;
                authenticatedVisibilityActive = Visibility.Visible;
                unAuthenticatedVisibilityActive = Visibility.Collapsed;
            }
            else
            {
                authenticatedActive = false;
                authenticatedVisibilityActive = Visibility.Collapsed;
                unAuthenticatedVisibilityActive = Visibility.Visible;
            }

        }

        public string ActiveProtocol
        {
            get
            {
                return activeProtocol;
            }
            set
            {
                // Changing the selection alone doesn't touch active or reach the server;
                // ApplyActiveProtocol does that.
                if (activeProtocol == value)
                {
                    return;
                }

                activeProtocol = value;
                NotifyActiveDependentProperties();
            }
        }

        private string applyFeedback;
        public string ApplyFeedback
        {
            get { return applyFeedback; }
            set
            {
                // UploadFeedback, unlike this property, has no notifying setter, so this is the
                // one feedback text that refreshes on its own.
                if (value == applyFeedback) return;
                applyFeedback = value;
                NotifyPropertyChanged("ApplyFeedback");
            }
        }

        public bool AuthenticatedActive
        {
            get
            {
                return authenticatedActive;
            }
            set
            {
                if (authenticatedActive == value)
                {
                    return;
                }

                // The value written here lasts only until the next UpdateActiveDependentProperties
                // call, which recomputes it from Authenticated and active.
                authenticatedActive = value;
                NotifyActiveDependentProperties();
            }
        }

        public Visibility AuthenticatedVisibilityActive
        {
            get
            {
                return authenticatedVisibilityActive;
            }
            set
            {
                if (authenticatedVisibilityActive == value)
                {
                    return;
                }

                // Overwritten in the same way by UpdateActiveDependentProperties on the next
                // activity or authentication change.
                authenticatedVisibilityActive = value;
                NotifyActiveDependentProperties();
            }
        }

        [ServerModulePropertyMap(Rs232ControlModuleName, "BaudRate")]
        public int BaudRate
        {
            get
            {
                return baudRate;
            }
            set
            {
                if (baudRate == value)
                {
                    return;
                }

                baudRate = value;
                // A rate counts as custom when its text isn't in the list: 9600 finds "9600" and
                // gives false, while 250000 isn't listed and gives true.
                baudRateCustom = !BaudRateItems.Contains(baudRate.ToString());
                NotifyBaudRateDependentProperties();
            }
        }

        public bool BaudRateCustom
        {
            get
            {
                // Because this depends on Authenticated, AuthenticationChanged also raises the
                // baud-rate notifications.
                return baudRateCustom & Authenticated & active; //only apply when actually visible
            }
        }

        public ObservableCollection<string> BaudRateItems
        {
            get
            {
                return baudRateItems;
            }
        }

        public string BaudRateText
        {
            get
            {
                // The literal "Custom..." must match the first BaudRateItems entry, so the
                // selector lands on that entry for unlisted rates.
                return baudRateCustom ? "Custom..." : baudRate.ToString();
            }
            set
            {
                // Choosing the custom entry only switches the flag so a custom input can be shown;
                // baudRate keeps its old value until set through BaudRate.
                if (value == "Custom...")
                {
                    baudRateCustom = true;
                    NotifyPropertyChanged(PropertyNames.BaudRateCustom);
                    return;
                }

                // The flag is cleared before the equality check, so picking the already-set listed
                // rate clears it but raises no notification.
                baudRateCustom = false;
                // Convert.ToInt32 throws FormatException or OverflowException for text that isn't
                // a valid Int32, and returns 0 for null.
                int newValue = Convert.ToInt32(value);
                if (baudRate == newValue)
                {
                    return;
                }

                baudRate = newValue;
                NotifyBaudRateDependentProperties();
            }
        }

        [ServerModulePropertyMap(Rs232ControlModuleName, "ComPort")]
        public int ComPort
        {
            get
            {
                return comPort;
            }
            set
            {
                if (comPort == value)
                {
                    return;
                }

                comPort = value;
                NotifyPropertyChanged(PropertyNames.ComPort);
            }
        }

        [ServerModulePropertyMap(Rs232ControlModuleName, "DataBits")]
        public string DataBits
        {
            get
            {
                return dataBits;
            }
            set
            {
                if (dataBits == value)
                {
                    return;
                }

                dataBits = value;
                NotifyPropertyChanged(PropertyNames.DataBits);
            }
        }

        public IEnumerable<string> DataBitsItems
        {
            get
            {
                // Every list of options here is the enum's member names, so the string setting
                // must hold one of those names to match an entry.
                return Enum<Rs232DataBits>.GetNames();
            }
        }

        public FileInfo FileToUpload
        {
            get
            {
                return fileToUpload;
            }
            set
            {
                fileToUpload = value;
                // Any earlier upload result is cleared once a new file is picked; the explicit
                // notify is needed because UploadFeedback doesn't raise one itself.
                UploadFeedback = string.Empty;
                NotifyPropertyChanged(PropertyNames.UploadFeedback);
            }
        }

        public string FlowControl
        {
            get
            {
                return flowControl;
            }
            set
            {
                if (flowControl == value)
                {
                    return;
                }

                flowControl = value;
                // The three part fields are rewritten to match the chosen mode before this
                // notification.
                UpdateFlowControlParts();
                NotifyPropertyChanged(PropertyNames.FlowControl);
            }
        }

        [ServerModulePropertyMap(Rs232ControlModuleName, "FlowControlDtr")]
        public string FlowControlDtr
        {
            get
            {
                return flowControlDtr;
            }
            set
            {
                if (flowControlDtr == value)
                {
                    return;
                }

                flowControlDtr = value;
                // Each part change recomputes the combined mode, and then all four flow-control
                // names are notified, because the combined value may have changed too.
                UpdateCombinedFlowControl();
                NotifyFlowControlDependentProperties();
            }
        }

        public IEnumerable<string> FlowControlDtrItems
        {
            get
            {
                return Enum<Rs232FlowControlDtr>.GetNames();
            }
        }

        public IEnumerable<string> FlowControlItems
        {
            get
            {
                // A new list is built on every read.
                return GetFlowControlItems();
            }
        }

        [ServerModulePropertyMap(Rs232ControlModuleName, "FlowControlRts")]
        public string FlowControlRts
        {
            get
            {
                return flowControlRts;
            }
            set
            {
                if (flowControlRts == value)
                {
                    return;
                }

                flowControlRts = value;
                UpdateCombinedFlowControl();
                NotifyFlowControlDependentProperties();
            }
        }

        public IEnumerable<string> FlowControlRtsItems
        {
            get
            {
                return Enum<Rs232FlowControlRts>.GetNames();
            }
        }

        [ServerModulePropertyMap(Rs232ControlModuleName, "FlowControlXonXoff")]
        public string FlowControlXonXoff
        {
            get
            {
                return flowControlXonXoff;
            }
            set
            {
                if (flowControlXonXoff == value)
                {
                    return;
                }

                flowControlXonXoff = value;
                UpdateCombinedFlowControl();
                NotifyFlowControlDependentProperties();
            }
        }

        public IEnumerable<string> FlowControlXonXoffItems
        {
            get
            {
                return Enum<Rs232FlowControlXonXoff>.GetNames();
            }
        }

        [ServerModulePropertyMap(Rs232ControlModuleName, "LogCommunication")]
        public int LogCommunication
        {
            get
            {
                return logCommunication;
            }
            set
            {
                logCommunication = value;
                // Convert.ToBoolean treats any nonzero value as true, so 2 gives LogNeeded true,
                // and setting LogNeeded back then stores 1.
                logNeeded = Convert.ToBoolean(logCommunication);

                NotifyPropertyChanged(PropertyNames.LogCommunication);
                NotifyPropertyChanged(PropertyNames.LogNeeded);
            }
        }

        public bool LogNeeded
        {
            get
            {
                return logNeeded;
            }
            set
            {
                logNeeded = value;
                // True maps to 1 and false to 0; both names are notified because each property
                // mirrors the other.
                logCommunication = Convert.ToInt32(logNeeded);

                NotifyPropertyChanged(PropertyNames.LogCommunication);
                NotifyPropertyChanged(PropertyNames.LogNeeded);
            }
        }

        [ServerModulePropertyMap(Rs232ControlModuleName, "Parity")]
        public string Parity
        {
            get
            {
                return parity;
            }
            set
            {
                if (parity == value)
                {
                    return;
                }

                parity = value;
                NotifyPropertyChanged(PropertyNames.Parity);
            }
        }

        public IEnumerable<string> ParityItems
        {
            get
            {
                return Enum<Rs232Parity>.GetNames();
            }
        }

        /// <summary>
        /// Not read or written anywhere in this class.
        /// </summary>
        public string ProtocolFilePath { get; set; }

        public ObservableCollection<string> ProtocolItems
        {
            get
            {
                return protocolItems;
            }
        }

        public string ProtocolItemsFlatList
        {
            get { return protocolItemsFlatList; }
        }

        public bool SaveCancelVisibleActive
        {
            get
            {
                // Uses active but not Authenticated, unlike the Settings* properties below.
                return SaveCancelVisible & active; //only apply when actually visible
            }
        }

        [ServerModulePropertyMap(Rs232ControlModuleName, "StopBits")]
        public string StopBits
        {
            get
            {
                return stopBits;
            }
            set
            {
                if (stopBits == value)
                {
                    return;
                }

                stopBits = value;
                NotifyPropertyChanged(PropertyNames.StopBits);
            }
        }

        public IEnumerable<string> StopBitsItems
        {
            get
            {
                return Enum<Rs232StopBits>.GetNames();
            }
        }

        [ServerModulePropertyMap(Rs232ControlModuleName, "TimeOut")]
        public int TimeOut
        {
            get
            {
                return timeOut;
            }
            set
            {
                if (timeOut == value)
                {
                    return;
                }

                timeOut = value;
                NotifyPropertyChanged(PropertyNames.TimeOut);
            }
        }

        [ServerModulePropertyMap(Rs232ControlModuleName, "AvailableComPorts")]
        public string AvailableComPorts
        {
            // Setter has no equality check, so it notifies on every assignment.
            get{ return availablecomports; }
            set
            {
                availablecomports = value;
                NotifyPropertyChanged("AvailableComPorts");
            }
        }

        public Visibility UnAuthenticatedVisibilityActive
        {
            get
            {
                return unAuthenticatedVisibilityActive;
            }
            set
            {
                if (unAuthenticatedVisibilityActive == value)
                {
                    return;
                }

                unAuthenticatedVisibilityActive = value;
                NotifyActiveDependentProperties();
            }
        }

        /// <summary>
        /// Auto-property with no notification; every assignment in this class is followed by an
        /// explicit NotifyPropertyChanged.
        /// </summary>
        public string UploadFeedback { get; set; }

        #region Settings Visibility

        /// <summary>
        /// Computed live from Authenticated and active, so it only shows a change when
        /// NotifyActiveDependentProperties raises it.
        /// </summary>
        public bool SettingsEnabled
        {
            get
            {
                return Authenticated && active;

            }
        }

        public Visibility SettingsVisibility
        {
            get
            {
                return Authenticated && active
                           ? Visibility.Visible
                           : Visibility.Collapsed;
            }
        }

        public Visibility SettingsVisibilityInverted
        {
            get
            {
                return Authenticated && active
                           ? Visibility.Collapsed
                           : Visibility.Visible;
            }
        }

        #endregion

        #region PageHelpLink

        public string PageHelpLink
        {
            get
            {
                // Built from the host and port of the URI the Silverlight application was loaded
                // from, always with the http scheme and a fixed help page path.
                string linkBase = "http://" + System.Windows.Interop.SilverlightHost.Current.Source.Host;
                linkBase = linkBase + ":" + System.Windows.Interop.SilverlightHost.Current.Source.Port;
                return linkBase + "/help/Content/SerialControl.htm";
            }
        }

        #endregion

        #endregion

        #region Public Methods
        
        /// <summary>
        /// Runs the apply flow; the rest happens in SetActiveProtocolComplete when the server
        /// answers.
        /// </summary>
        public void ApplyActiveProtocol()
        {
            // Any protocol other than the literal "Disabled" counts as active; a null
            // activeProtocol therefore also sets active to true.
            active = activeProtocol != "Disabled";
            // The recomputed fields aren't notified here; GetProtocolsComplete, started from
            // SetActiveProtocolComplete, raises them once the protocol list returns.
            UpdateActiveDependentProperties();

            RequestExecuteOnServer(Rs232ControlModuleName, "SetActiveProtocol", activeProtocol, string.Empty, SetActiveProtocolComplete);
        }

        /// <summary>
        /// Uploading is a two-request sequence: the file name is sent first, and its completion
        /// sends the file contents.
        /// </summary>
        public void UploadProtocolFile()
        {
            UploadProtocolFileName();
        }

        #endregion

        #region Protected Methods

        protected override void AuthenticationChanged(bool authenticated)
        {
            base.AuthenticationChanged(authenticated);

            // The cached authenticated/visibility fields depend on Authenticated, so they must be
            // recomputed here or they'd keep the previous sign-in state.
            UpdateActiveDependentProperties();
            NotifyActiveDependentProperties();

            // BaudRateCustom includes Authenticated, so the baud-rate names are raised as well.
            NotifyBaudRateDependentProperties();
        }

        protected override RestartKind GetRequiredRestartKind()
        {
            // Always reports RestartKind.Hard, regardless of which setting changed.
            return RestartKind.Hard;
        }

        protected override void PopulateFromServer()
        {
            // Deliberately doesn't call the base here; GetActiveComplete calls
            // base.PopulateFromServer only after the active flag is known.
            GetActive();
        }

        #endregion

        #region Private Methods

        private void GetActive()
        {
            RequestExecuteOnServer(Rs232ControlModuleName, "GetActive", string.Empty, string.Empty, GetActiveComplete);
        }

        private void GetActiveComplete(object sender, ExecuteCompletedEventArgs e)
        {
            // If the server returns nothing, the page stays unpopulated: the base population,
            // protocol list and active protocol are all skipped.
            if (e.Result == null)
            {
                return;
            }

            // Convert.ToBoolean on a string accepts "True"/"False" in any case, throws
            // FormatException on other text, and gives false for null.
            active = Convert.ToBoolean(e.Result.Result);
            UpdateActiveDependentProperties();

            // Runs after active is set, so the settings load with the port state already known.
            base.PopulateFromServer();
            InitializeProtocolItems();
            GetActiveProtocol();
            NotifyActiveDependentProperties();
            // Raised with literal names that equal the PropertyNames constants for these
            // properties.
            NotifyPropertyChanged("ProtocolItems");
            NotifyPropertyChanged("ProtocolItemsFlatList");
        }

        private void GetActiveProtocol()
        {
            RequestExecuteOnServer(Rs232ControlModuleName,
                                   "GetActiveProtocol",
                                   string.Empty,
                                   string.Empty,
                                   GetActiveProtocolComplete);
        }

        private void GetActiveProtocolComplete(object sender, ExecuteCompletedEventArgs e)
        {
            // An empty or missing answer leaves the current selection unchanged.
            if (e.Result != null && e.Result.Result != null)
            {
                var protocol = e.Result.Result;
                // Writes the field directly and notifies only on an actual change, skipping the
                // equality logic of the public setter.
                if (protocol != activeProtocol)
                {
                    activeProtocol = protocol;
                    NotifyActiveDependentProperties();
                }
            }
        }

        private IEnumerable<string> GetFlowControlItems()
        {
            var flowControlList = new List<string>();
            // Entries come out in the order Enum<Rs232FlowControl>.GetValues yields them, not in
            // dictionary insertion order.
            foreach (Rs232FlowControl flowControl in Enum<Rs232FlowControl>.GetValues())
            {
                flowControlList.Add(flowControlItems[flowControl]);
            }
            return flowControlList;
        }

        private void GetProtocolsComplete(object sender, ExecuteCompletedEventArgs e)
        {
            // With no result nothing is rebuilt and no notification is raised.
            if (e.Result != null)
            {
                // The selection is saved first and restored in finally, so any change to
                // activeProtocol made while the bound collection is cleared and refilled is
                // undone.
                var currentActiveProtocol = activeProtocol;
                try
                {
                    // If the returned string is null, Trim throws; the finally block still
                    // restores and notifies, and the exception then propagates.
                    var items = e.Result.Result.Trim();
                    var delimiters = new[] {';'};
                    // For " A; B ;;C " the Trim gives "A; B ;;C", the split gives "A", " B " and
                    // "C", and the list becomes Disabled, A, B, C; an all-space entry survives the
                    // split and is added as an empty string.
                    var collection = items.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                    protocolItems.Clear();
                    // "Disabled" always comes first; ApplyActiveProtocol compares against this
                    // same literal to turn the port off.
                    protocolItems.Add("Disabled");
                    foreach (var item in collection)
                    {
                        protocolItems.Add(item.Trim());
                    }
                    // With the example above this gives "Disabled, A, B, C".
                    protocolItemsFlatList = string.Join(", ", protocolItems.ToArray());
                }
                finally
                {
                    activeProtocol = currentActiveProtocol;

                    NotifyPropertyChanged(PropertyNames.ProtocolItems);
                    NotifyPropertyChanged(PropertyNames.ProtocolItemsFlatList);
                    NotifyActiveDependentProperties();
                }
            }
        }

        private void InitializeBaudRateItems()
        {
            // "Custom..." comes first and must keep the exact text BaudRateText compares against;
            // the rest are the standard rates offered in the selector.
            baudRateItems.AddRange(new[]
                {
                    "Custom...",
                    "110",
                    "300",
                    "600",
                    "1200",
                    "2400",
                    "4800",
                    "9600",
                    "14400",
                    "19200",
                    "38400",
                    "57600",
                    "115200"
                });
        }

        private void InitializeFlowControlItems()
        {
            // These display strings are what FlowControl holds and what UpdateFlowControlParts and
            // UpdateCombinedFlowControl compare against.
            flowControlItems.Add(Rs232FlowControl.None, "None");
            flowControlItems.Add(Rs232FlowControl.RtsCts, "RTS-CTS");
            flowControlItems.Add(Rs232FlowControl.DtrDsr, "DTR-DSR");
            flowControlItems.Add(Rs232FlowControl.XonXoff, "Xon/Xoff");
        }

        private void InitializeProtocolItems()
        {
            var moduleName = "Rs232Control";
            // The answer is a semicolon-separated list handled by GetProtocolsComplete.
            this.RequestExecuteOnServer(moduleName, "GetProtocols",
                                        "", "",
                                        this.GetProtocolsComplete);
        }

        private bool IsRs232FlowControlAllDisabled()
        {
            // Parts are compared as enum member names, so they must be held exactly as
            // Enum.ToString produces them.
            return (flowControlDtr == Rs232FlowControlDtr.Disable.ToString()) &&
                    (flowControlRts == Rs232FlowControlRts.Disable.ToString()) &&
                    (flowControlXonXoff == Rs232FlowControlXonXoff.Disable.ToString());
        }

        /// <summary>
        /// This combination with both RTS and DTR enabled is the one mapped to the DTR-DSR mode.
        /// </summary>
        private bool IsRs232FlowControlRtsAndDtrEnabled()
        {
            return (flowControlRts == Rs232FlowControlRts.Enable.ToString()) &&
                   (flowControlDtr == Rs232FlowControlDtr.Enable.ToString()) &&
                   (flowControlXonXoff == Rs232FlowControlXonXoff.Disable.ToString());
        }

        private bool IsRs232FlowControlRtsOnlyEnabled()
        {
            return (flowControlRts == Rs232FlowControlRts.Enable.ToString()) &&
                   (flowControlDtr == Rs232FlowControlDtr.Disable.ToString()) &&
                   (flowControlXonXoff == Rs232FlowControlXonXoff.Disable.ToString());
        }

        /// <summary>
        /// Xon/Xoff counts as on only with its InputOutput value; other values of that part match
        /// none of these four checks.
        /// </summary>
        private bool IsRs232FlowControlXonXoffOnlyEnabled()
        {
            return (flowControlXonXoff == Rs232FlowControlXonXoff.InputOutput.ToString()) &&
                   (flowControlRts == Rs232FlowControlRts.Disable.ToString()) &&
                   (flowControlDtr == Rs232FlowControlDtr.Disable.ToString());
        }

        /// <summary>
        /// Raises every name whose value depends on active, authentication or the selected
        /// protocol; call it after changing any of those fields directly.
        /// </summary>
        private void NotifyActiveDependentProperties()
        {
            NotifyPropertyChanged(PropertyNames.Active);
            NotifyPropertyChanged(PropertyNames.ActiveProtocol);
            NotifyPropertyChanged(PropertyNames.AuthenticatedActive);
            NotifyPropertyChanged(PropertyNames.AuthenticatedVisibilityActive);
            NotifyPropertyChanged(PropertyNames.SaveCancelVisibleActive);
            NotifyPropertyChanged(PropertyNames.SettingsEnabled);
            NotifyPropertyChanged(PropertyNames.SettingsVisibility);
            NotifyPropertyChanged(PropertyNames.SettingsVisibilityInverted);
            NotifyPropertyChanged(PropertyNames.UnAuthenticatedVisibilityActive);
        }

        private void NotifyBaudRateDependentProperties()
        {
            NotifyPropertyChanged(PropertyNames.BaudRate);
            NotifyPropertyChanged(PropertyNames.BaudRateCustom);
            NotifyPropertyChanged(PropertyNames.BaudRateText);
        }

        private void NotifyFlowControlDependentProperties()
        {
            NotifyPropertyChanged(PropertyNames.FlowControl);
            NotifyPropertyChanged(PropertyNames.FlowControlDtr);
            NotifyPropertyChanged(PropertyNames.FlowControlRts);
            NotifyPropertyChanged(PropertyNames.FlowControlXonXoff);
        }

        /// <summary>
        /// Completion of the apply flow started by ApplyActiveProtocol.
        /// </summary>
        private void SetActiveProtocolComplete(object sender, ExecuteCompletedEventArgs e)
        {
            if (e.Result != null)
            {
                // Feedback names the protocol the server returned, not the local selection.
                ApplyFeedback = "The '" + e.Result.Result + "' protocol has been applied";
                // A new ten-second timer is created for each successful apply; FeedbackTimerTick
                // clears the message and stops the timer, so it fires once.
                var timer = new DispatcherTimer { Interval = new TimeSpan(0,0,10) };
                timer.Tick += FeedbackTimerTick;
                timer.Start();                
            }

            // The protocol list is refreshed whether or not the server returned a result, and its
            // completion raises the active-dependent notifications.
            InitializeProtocolItems();


            // Uses the active value set in ApplyActiveProtocol: an active port reloads its
            // settings, while a disabled one has its fields blanked.
            if (active)
            {
                base.PopulateFromServer();
                GetActiveProtocol();
            }
            else
            {
                SetBlankProperties();
            }
        }

        private void FeedbackTimerTick(object sender, EventArgs e)
        {
            ApplyFeedback = string.Empty;
            // Stopping the timer that fired keeps it from clearing the feedback again every ten
            // seconds.
            if (sender is DispatcherTimer)
            {
                ((DispatcherTimer) sender).Stop();
            }
        }





        /// <summary>
        /// Goes through the public setters so each field raises its notification.
        /// </summary>
        private void SetBlankProperties()
        {
            ComPort = 0;
            BaudRate = 0;
            DataBits = string.Empty;
            Parity = string.Empty;
            StopBits = string.Empty;
            // An empty string matches no flow-control mode, so UpdateFlowControlParts leaves the
            // three parts unchanged while still notifying them.
            FlowControl = string.Empty;
            TimeOut = 0;
            LogCommunication = 0;
        }

        /// <summary>
        /// These four setters write the part fields directly, with no notification;
        /// UpdateFlowControlParts raises them afterwards.
        /// </summary>
        private void SetRs232FlowControlAllDisabled()
        {
            flowControlDtr = Rs232FlowControlDtr.Disable.ToString();
            flowControlRts = Rs232FlowControlRts.Disable.ToString();
            flowControlXonXoff = Rs232FlowControlXonXoff.Disable.ToString();
        }

        /// <summary>
        /// RTS and DTR both enabled is this class's representation of the DTR-DSR mode.
        /// </summary>
        private void SetRs232FlowControlRtsAndDtrEnabled()
        {
            flowControlRts = Rs232FlowControlRts.Enable.ToString();
            flowControlDtr = Rs232FlowControlDtr.Enable.ToString();
            flowControlXonXoff = Rs232FlowControlXonXoff.Disable.ToString();
        }

        private void SetRs232FlowControlRtsOnlyEnabled()
        {
            flowControlRts = Rs232FlowControlRts.Enable.ToString();
            flowControlDtr = Rs232FlowControlDtr.Disable.ToString();
            flowControlXonXoff = Rs232FlowControlXonXoff.Disable.ToString();
        }

        private void SetRs232FlowControlXonXoffOnlyEnabled()
        {
            flowControlXonXoff = Rs232FlowControlXonXoff.InputOutput.ToString();
            flowControlRts = Rs232FlowControlRts.Disable.ToString();
            flowControlDtr = Rs232FlowControlDtr.Disable.ToString();
        }

        private void UpdateCombinedFlowControl()
        {
            // Until all three parts are known the combined value stays as it is, so partial loads
            // don't overwrite it.
            if (flowControlRts != null && flowControlDtr != null && flowControlXonXoff != null)
                if (IsRs232FlowControlAllDisabled())
                {
                    flowControl = flowControlItems[Rs232FlowControl.None];
                }
                else if (IsRs232FlowControlRtsAndDtrEnabled())
                {
                    // The RTS-and-DTR combination maps to DTR-DSR, matching the reverse mapping in
                    // UpdateFlowControlParts.
                    flowControl = flowControlItems[Rs232FlowControl.DtrDsr];
                }
                else if (IsRs232FlowControlRtsOnlyEnabled())
                {
                    flowControl = flowControlItems[Rs232FlowControl.RtsCts];
                }
                else if (IsRs232FlowControlXonXoffOnlyEnabled())
                {
                    // Any other combination, such as DTR alone enabled, matches no branch, and
                    // flowControl keeps its previous text.
                    flowControl = flowControlItems[Rs232FlowControl.XonXoff];
                }
        }

        private void UpdateFlowControlParts()
        {
            // Each mode sets all three parts, so UpdateCombinedFlowControl maps the result back to
            // the same mode: for example RTS-CTS gives RTS Enable, DTR Disable and Xon/Xoff
            // Disable, which IsRs232FlowControlRtsOnlyEnabled recognises.
            if (flowControl == flowControlItems[Rs232FlowControl.None])
            {
                SetRs232FlowControlAllDisabled();
            }
            else if (flowControl == flowControlItems[Rs232FlowControl.RtsCts])
            {
                SetRs232FlowControlRtsOnlyEnabled();
            }
            else if (flowControl == flowControlItems[Rs232FlowControl.DtrDsr])
            {
                SetRs232FlowControlRtsAndDtrEnabled();
            }
            else if (flowControl == flowControlItems[Rs232FlowControl.XonXoff])
            {
                SetRs232FlowControlXonXoffOnlyEnabled();
            }

            // Runs even when no mode matched, for example with an empty or null value.
            NotifyFlowControlDependentProperties();
        }

        private void UploadProtocolFileContents()
        {
            if (FileToUpload != null)
            {
                // The stream passed to StreamReader is closed when the reader is disposed at the
                // end of the using block.
                var fileStream = FileToUpload.OpenRead();
                using (StreamReader reader = new StreamReader(fileStream))
                {
                    // The whole file is read as one string and sent in a single request.
                    string contents = reader.ReadToEnd();
                    RequestExecuteOnServer(Rs232ControlModuleName, "UploadProtocolFile", 
                                           contents,
                                           "",
                                           UploadProtocolFileContentsComplete);
                }
            }
        }

        private void UploadProtocolFileContentsComplete(object sender, ExecuteCompletedEventArgs ea)
        {
            if (ea.Result == null || string.IsNullOrEmpty(ea.Result.Result))
            {
                // Both a missing result and an empty returned name are treated as failure.
                UploadFeedback = "An error has occurred." + Environment.NewLine + "The protocol file was not uploaded";
            }
            else
            {
                // On success the server's answer is shown as the location the file was stored on
                // the Player.
                UploadFeedback = string.Format("The protocol file was successfully uploaded to " +
                                               Environment.NewLine + "'{0}' on the Player", ea.Result.Result);
            }
            NotifyPropertyChanged("UploadFeedback");

            // The list is refreshed in both cases so a newly uploaded protocol can appear in the
            // selector.
            InitializeProtocolItems();
        }


        private void UploadProtocolFileName()
        {
            // Old feedback is cleared before the request so a previous result isn't shown while
            // this one is pending.
            UploadFeedback = string.Empty;
            NotifyPropertyChanged("UploadFeedback");

            // With no file chosen nothing is sent and the feedback just stays empty.
            if (FileToUpload != null)
            {
                RequestExecuteOnServer(Rs232ControlModuleName, "UploadProtocolFileName", FileToUpload.Name, "",
                                       UploadProtocolFileNameComplete);
            }
        }

        private void UploadProtocolFileNameComplete(object sender, ExecuteCompletedEventArgs ea)
        {
            // Continues to the contents step no matter what the name request returned, even if it
            // failed.
            UploadProtocolFileContents();
        }
        #endregion

    }
}
