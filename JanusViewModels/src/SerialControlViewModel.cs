/*
 * Backs a serial-port settings page. It asks a server module whether the feature is active and
 * which protocol is selected, then loads the protocol list, that protocol's Xdd info and its
 * inputs. It also lets the user apply a protocol or upload a protocol file. Every server call goes
 * through RequestExecuteOnServer with a completion handler, and handlers start the next request:
 * GetActive, then GetProtocols and GetActiveProtocol, then GetXddInfo, then Inputs. The fields
 * active and activeProtocol, with the inherited Authenticated flag, drive the enabled and
 * visibility flags the view binds to. Most setters write a field and raise change notices by name,
 * often through one of the grouped Notify helpers.
 */
using System;

using System.Collections.Generic;

using System.Collections.ObjectModel;


using System.IO;

using System.Linq;

using System.Windows;

using System.Windows.Threading;



using CALLABEX.IS.Janus.WebConfigServiceConsumer.ViewModels;

using CALLABEX.IS.Janus.WebConfigServiceConsumer.wsWebConfigService;



using SharedTypes;



namespace JanusViewModels

{
    /// <summary>
    /// Serial settings properties marked with ServerModulePropertyMap name the SerialControl module
    /// and an entry in it; the other state, such as feedback texts and item lists, is kept only on
    /// this page.
    /// </summary>
    public class SerialControlViewModel : BasePageViewModel

    {

        /// <summary>
        /// Module name passed to every server request and property map in this class.
        /// </summary>
        private const string SerialControlModuleName = "SerialControl";



        /// <summary>
        /// Names passed to NotifyPropertyChanged so that setters and the grouped notify methods
        /// share one spelling; a few notices, such as ApplyFeedback, InputItems and
        /// FlowControlItems, are raised with literal strings instead.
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
            public const string UseXddSerialSettings = "UseXddSerialSettings";
            public const string UseXddflag = "UseXddflag";
            public const string Parity = "Parity";

            public const string ProtocolItems = "ProtocolItems";

            public const string ProtocolItemsFlatList = "ProtocolItemsFlatList";

            public const string SaveCancelVisibleActive = "SaveCancelVisibleActive";

            public const string SettingsEnabled = "SettingsEnabled";
            public const string SettingsEnabledForNonXdd = "SettingsEnabledForNonXdd";

            public const string SettingsVisibility = "SettingsVisibility";

            public const string SettingsVisibilityInverted = "SettingsVisibilityInverted";

            public const string StopBits = "StopBits";

            public const string TimeOut = "TimeOut";

            public const string UnAuthenticatedVisibilityActive = "UnAuthenticatedVisibilityActive";

            public const string UploadFeedback = "UploadFeedback";

            public const string ProtocolData = "ProtocolData";

            public const string Inputs = "Inputs";

            public const string Input = "Input";

        }



        /// <summary>
        /// True when the server reports the feature active. GetActiveComplete and
        /// ApplyActiveProtocol write this field directly rather than through the Active setter, so
        /// those paths skip the setter's protocol reload.
        /// </summary>
        private bool active;

        /// <summary>
        /// Name of the selected protocol. ApplyActiveProtocol treats "Disabled" as turning the
        /// feature off, and the name plus ".xdd" is the file argument for the GetXddInfo and Inputs
        /// requests.
        /// </summary>
        private string activeProtocol;

        private bool authenticatedActive;

        /// <summary>
        /// Starts Collapsed while unAuthenticatedVisibilityActive starts at the enum default,
        /// Visible; UpdateActiveDependentProperties always sets the two as an opposite pair.
        /// </summary>
        private Visibility authenticatedVisibilityActive = Visibility.Collapsed;

        private int baudRate;

        /// <summary>
        /// Choices for the baud-rate drop-down, filled once in the constructor; the first entry is
        /// the "Custom..." marker rather than a number.
        /// </summary>
        private readonly ObservableCollection<string> baudRateItems = new ObservableCollection<string>();

        /// <summary>
        /// True when baudRate is not one of the listed rates or the user picked "Custom..."; the
        /// public BaudRateCustom also requires sign-in and an active feature.
        /// </summary>
        private bool baudRateCustom;

        private int comPort;

        private string dataBits;

        private FileInfo fileToUpload;

        /// <summary>
        /// Display text for each SerialFlowControl value, read by GetFlowControlItems;
        /// FlowControlItems itself returns the enum names, not these texts.
        /// </summary>
        private readonly Dictionary<SerialFlowControl, string> flowControlItems = new Dictionary<SerialFlowControl, string>();

        private string flowControl;
        /// <summary>
        /// Integer form of useXddflag for the server mapping: 1 for true and 0 for false when
        /// written from the flag. It starts at 1 so that it agrees with useXddflag's initial true.
        /// </summary>
        private int useXddSerialSettings=1;
        private bool useXddflag= true;

        private string parity;

        private readonly ObservableCollection<string> protocolItems = new ObservableCollection<string>();

        private string protocolItemsFlatList;

        private string stopBits;

        private int timeOut;

        private Visibility unAuthenticatedVisibilityActive;








        /// <summary>
        /// Input names from the last Inputs reply; GetInputsComplete rebuilds it.
        /// </summary>
        private readonly ObservableCollection<string> inputItems = new ObservableCollection<string>();

        private string input;



        /// <summary>
        /// Only the fixed baud-rate and flow-control lists are filled here; server data arrives
        /// later, through PopulateFromServer.
        /// </summary>
        public SerialControlViewModel()

        {

            InitializeBaudRateItems();

            InitializeFlowControlItems();

            

        }



        public bool Active
        {
            get { return active; }
            // Has no equality check. Each write requests the protocol list again, then recomputes
            // and announces the visibility flags at once; the new list arrives later through
            // GetProtocolsComplete.
            set
            {
                active = value;
                InitializeProtocolItems();
                UpdateActiveDependentProperties();
                NotifyActiveDependentProperties();
            }

        }



        /// <summary>
        /// Signed in with the feature active, the page gives the visible state; otherwise the
        /// hidden one, as SettingsEnabled does. Callers must notify afterwards, because
        /// this only writes fields.
        /// </summary>
        private void UpdateActiveDependentProperties()

        {

            if(Authenticated && active)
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

            get { return activeProtocol; }

            // Changing it only records the choice and refreshes bindings; nothing reaches the
            // server until ApplyActiveProtocol runs.
            set

            {

                if (activeProtocol == value)

                {

                    return;

                }



                activeProtocol = value;

                NotifyActiveDependentProperties();

            }

        }



        /// <summary>
        /// Message shown after a protocol is applied: SetActiveProtocolComplete sets it and
        /// FeedbackTimerTick clears it ten seconds later.
        /// </summary>
        public string ApplyFeedback

        {

            get { return applyFeedback; }

            set

            {

                if (value == applyFeedback)

                {

                    return;

                }



                applyFeedback = value;



                NotifyPropertyChanged("ApplyFeedback");

            }

        }



        public bool AuthenticatedActive

        {

            get { return authenticatedActive; }

            set

            {

                if (authenticatedActive != value)

                {

                    return;

                }



                authenticatedActive = value;

                NotifyActiveDependentProperties();

            }

        }



        public Visibility AuthenticatedVisibilityActive

        {

            get { return authenticatedVisibilityActive; }

            set

            {

                if (authenticatedVisibilityActive != value)

                {

                    return;

                }



                authenticatedVisibilityActive = value;

                NotifyActiveDependentProperties();

            }

        }



        [ServerModulePropertyMap(SerialControlModuleName, "BaudRate")]

        public int BaudRate

        {

            get { return baudRate; }

            // Each new value re-derives baudRateCustom from whether its text appears in
            // baudRateItems. For example, 9600 gives false and 250000 gives true, and 0 (from
            // SetBlankProperties) also gives true because "0" is not listed.
            set

            {

                if (baudRate == value)

                {

                    return;

                }



                baudRate = value;

                baudRateCustom = !baudRateItems.Contains(baudRate.ToString());



                NotifyBaudRateDependentProperties();

            }

        }



        /// <summary>
        /// Reads false while signed out or inactive, even when the rate is custom.
        /// </summary>
        public bool BaudRateCustom => baudRateCustom && Authenticated && active;



        public ObservableCollection<string> BaudRateItems => baudRateItems;



        public string BaudRateText

        {

            // A listed rate shows as its number, and any other rate shows as "Custom...", so the
            // drop-down always has a matching entry.
            get { return baudRateCustom ? "Custom..." : baudRate.ToString(); }

            set

            {

                // Picking "Custom..." keeps the current baudRate and only turns the custom flag
                // on, so the rate can then be typed through BaudRate.
                if (value == "Custom...")

                {

                    baudRateCustom = true;



                    NotifyPropertyChanged(PropertyNames.BaudRateCustom);

                }

                else

                {

                    baudRateCustom = false;



                    // Convert.ToInt32 turns a picked entry such as "19200" into the new rate; it
                    // throws FormatException on text that is not a number.
                    int newBaudRate = Convert.ToInt32(value);



                    if (baudRate == newBaudRate)

                    {

                        return;

                    }



                    baudRate = newBaudRate;



                    NotifyBaudRateDependentProperties();

                }

            }

        }



        [ServerModulePropertyMap(SerialControlModuleName, "ComPort")]

        public int ComPort

        {

            get { return comPort; }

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



        [ServerModulePropertyMap(SerialControlModuleName, "DataBits")]

        public string DataBits

        {

            get { return dataBits; }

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

        [ServerModulePropertyMap(SerialControlModuleName, "Input")]
        public string Input
        {
            get { return input; }
            set
            {

                // Null is ignored, so a binding that clears its selection keeps the last input.
                if ( input == value || value == null )

                {

                    return;

                }



                input = value;


                NotifyPropertyChanged("Input");
                NotifyPropertyChanged("Inputs");
                NotifyPropertyChanged("InputItems");

            }
        }
        /// <summary>
        /// Asks the server for the inputs of the active protocol's Xdd file; GetXddInfoComplete
        /// calls this after each Xdd info reply.
        /// </summary>
        private void InitInputs()
        {
            RequestExecuteOnServer(SerialControlModuleName, "Inputs", activeProtocol + ".xdd", String.Empty,
                GetInputsComplete);
        }



        /// <summary>
        /// Parses a semicolon-separated reply. " A; B;;C " is trimmed, split with empty pieces
        /// dropped into "A", " B", "C", and each piece is trimmed again, giving A, B, C. A null
        /// Result leaves the old list in place.
        /// </summary>
        private void GetInputsComplete(object sender, ExecuteCompletedEventArgs e)
        {

            if (e.Result != null)
            {
                string inputsFlat = e.Result.Result.Trim();

                var inputStrings = inputsFlat.Split(new[]
                {
                    ';'
                }, StringSplitOptions.RemoveEmptyEntries);



                // Cleared in place rather than replaced, because InputItems hands this same
                // collection to bindings.
                inputItems.Clear();



                foreach (string inputString in inputStrings)

                {

                    inputItems.Add(inputString.Trim());

                }
                NotifyPropertyChanged("InputItems");
                NotifyPropertyChanged("Input");
                NotifyPropertyChanged("Inputs");

                NotifyActiveDependentProperties();

            }

        }

        public ObservableCollection<string> InputItems => inputItems;

        public IEnumerable<string> DataBitsItems => Enum<SerialDataBits>.GetNames();



        public FileInfo FileToUpload

        {

            get { return fileToUpload; }

            set

            {

                fileToUpload = value;

                // Choosing a new file clears any message left by the previous upload.
                UploadFeedback = String.Empty;

                NotifyPropertyChanged(PropertyNames.UploadFeedback);

            }
        }



        [ServerModulePropertyMap(SerialControlModuleName, "FlowControl")]

        public string FlowControl

        {

            get { return flowControl; }

            set

            {

                if (flowControl == value)

                {

                    return;

                }



                // A change also re-announces FlowControlItems through
                // NotifyFlowControlDependentProperties.
                flowControl = value;

                NotifyFlowControlDependentProperties();

            }

        }



        public IEnumerable<string> FlowControlItems => Enum<SerialFlowControl>.GetNames();

        [ServerModulePropertyMap(SerialControlModuleName, "UseXddSerialSettings")]

        public int UseXddSerialSettings

        {

            get { return useXddSerialSettings; }

            // Has no equality check. Any nonzero value makes useXddflag true, and every write
            // re-announces both forms and the active group, which includes
            // SettingsEnabledForNonXdd.
            set

            {
                useXddSerialSettings = value;
                useXddflag = Convert.ToBoolean(useXddSerialSettings);
                NotifyPropertyChanged(PropertyNames.UseXddSerialSettings);
                NotifyPropertyChanged(PropertyNames.UseXddflag);
                NotifyActiveDependentProperties();

            }

        }

        
        public bool UseXddflag
        {
            get { return useXddflag; }
            // Checkbox form of the same switch: it writes 1 or 0 back to useXddSerialSettings so
            // that the mapped value follows the box.
            set
            {

                useXddflag =  value;
                useXddSerialSettings = Convert.ToInt32(useXddflag);
                NotifyPropertyChanged(PropertyNames.UseXddSerialSettings);
                NotifyPropertyChanged(PropertyNames.UseXddflag);
                NotifyActiveDependentProperties();

            }
        }



        [ServerModulePropertyMap(SerialControlModuleName, "Parity")]

        public string Parity

        {

            get { return parity; }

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



        public IEnumerable<string> ParityItems => Enum<SerialParity>.GetNames();



        public string ProtocolFilePath { get; set; }



        public ObservableCollection<string> ProtocolItems => protocolItems;



        /// <summary>
        /// Comma-joined copy of ProtocolItems, for example "Disabled, A, B"; GetProtocolsComplete
        /// rebuilds it together with the list.
        /// </summary>
        public string ProtocolItemsFlatList => protocolItemsFlatList;



        /// <summary>
        /// Passes the inherited SaveCancelVisible flag through only while the feature is active.
        /// </summary>
        public bool SaveCancelVisibleActive => SaveCancelVisible && active;



        [ServerModulePropertyMap(SerialControlModuleName, "StopBits")]

        public string StopBits

        {

            get { return stopBits; }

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



        /// <summary>
        /// Stop-bit choices come from SerialStopBits.StopBits() rather than from enum names as the
        /// other lists do.
        /// </summary>
        public IEnumerable<string> StopBitsItems => SerialStopBits.StopBits();



        [ServerModulePropertyMap(SerialControlModuleName, "TimeOut")]

        public int TimeOut

        {

            get { return timeOut; }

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



        public Visibility UnAuthenticatedVisibilityActive

        {

            get { return unAuthenticatedVisibilityActive; }

            set

            {

                if (unAuthenticatedVisibilityActive != value)

                {

                    return;

                }



                unAuthenticatedVisibilityActive = value;

                NotifyActiveDependentProperties();

            }

        }



        /// <summary>
        /// An auto-property that raises no notice, so each code path that writes it raises the
        /// UploadFeedback notice itself.
        /// </summary>
        public string UploadFeedback { get; set; }



        /// <summary>
        /// Raw GetXddInfo reply, also without its own notice; GetXddInfoComplete and
        /// NotifyActiveDependentProperties announce it.
        /// </summary>
        public string ProtocolData { get; set; }



        /// <summary>
        /// SettingsEnabled and the two SettingsVisibility properties all depend on Authenticated
        /// &amp;&amp; active, the same test as UpdateActiveDependentProperties. They are computed
        /// on read, so the view sees a change only when NotifyActiveDependentProperties raises
        /// them.
        /// </summary>
        public bool SettingsEnabled => Authenticated && active;

        /// <summary>
        /// True only when signed in with the Xdd switch off; it does not check active.
        /// </summary>
        public bool SettingsEnabledForNonXdd => Authenticated && !useXddflag;



        public Visibility SettingsVisibility => Authenticated && active ? Visibility.Visible : Visibility.Collapsed;



        public Visibility SettingsVisibilityInverted => Authenticated && active ? Visibility.Collapsed : Visibility.Visible;

        public string PageHelpLink

        {

            get
            {
                string httpProtocol = "http://";

                string host = System.Windows.Interop.SilverlightHost.Current.Source.Host; // Uri of hosting ASPX

                string hostPort = System.Windows.Interop.SilverlightHost.Current.Source.Port.ToString();

                string reqFile = httpProtocol + host + ":" + hostPort;

                return reqFile + @"/help/Content/SerialControl.htm";

            }

        }



        /// <summary>
        /// Anything other than "Disabled" counts as active, including an empty name. The visibility
        /// fields are updated without being announced before SetActiveProtocol is sent;
        /// SetActiveProtocolComplete and the handlers it starts raise the later notices.
        /// </summary>
        public void ApplyActiveProtocol()

        {

            active = activeProtocol != "Disabled";



            UpdateActiveDependentProperties();



            RequestExecuteOnServer(SerialControlModuleName, "SetActiveProtocol", activeProtocol, String.Empty,

                SetActiveProtocolComplete);

        }



        /// <summary>
        /// Sends the file name first; UploadProtocolFileNameComplete then sends the bytes, so the
        /// two requests go out in that order.
        /// </summary>
        public void UploadProtocolFile()

        {

            UploadProtocolFileName();

        }



        /// <summary>
        /// The base handler runs first. The cached visibility fields are then recomputed, and both
        /// the active and baud-rate groups are announced, because each includes properties that
        /// test Authenticated.
        /// </summary>
        protected override void AuthenticationChanged(bool authenticated)

        {

            base.AuthenticationChanged(authenticated);



            UpdateActiveDependentProperties();

            NotifyActiveDependentProperties();

            NotifyBaudRateDependentProperties();

        }



        protected override RestartKind GetRequiredRestartKind()

        {

            // Reports a full system restart as the restart this page's changes need.
            return RestartKind.System;

        }



        /// <summary>
        /// Fetches the active flag first; the inherited load runs only later, inside
        /// GetActiveComplete, once that flag is known.
        /// </summary>
        protected override void PopulateFromServer()

        {

            GetActive();

        }



        private void GetActive()

        {

            RequestExecuteOnServer(SerialControlModuleName, "GetActive", String.Empty, String.Empty, GetActiveComplete);

        }



        /// <summary>
        /// A null reply stops the whole load chain. Convert.ToBoolean accepts "true" or "false" in
        /// any letter case and throws on other text.
        /// </summary>
        private void GetActiveComplete(object sender, ExecuteCompletedEventArgs e)

        {

            if (e.Result == null)

            {

                return;

            }

            active = Convert.ToBoolean(e.Result.Result);



            // The visibility fields are set before the inherited load and the follow-up requests
            // start, and every notice is raised at the end.
            UpdateActiveDependentProperties();



            base.PopulateFromServer();

            InitializeProtocolItems();

            GetActiveProtocol();



            NotifyActiveDependentProperties();

            

            NotifyPropertyChanged(PropertyNames.ProtocolItems);

            NotifyPropertyChanged(PropertyNames.ProtocolItemsFlatList);

        }



        private void GetActiveProtocol()

        {

            RequestExecuteOnServer(SerialControlModuleName, "GetActiveProtocol", String.Empty, String.Empty, GetActiveProtocolComplete);

        }



        /// <summary>
        /// Stores the server's protocol name and asks for its Xdd info unless the name is empty;
        /// "Disabled" still leads to the request. The catch block swallows any exception from these
        /// steps and only re-announces the active group.
        /// </summary>
        private void GetActiveProtocolComplete(object sender, ExecuteCompletedEventArgs e)

        {

            try

            {

                if (e.Result != null && e.Result.Result != null)

                {

                    string tempActiveProtocol = e.Result.Result;



                    if (tempActiveProtocol != activeProtocol)

                    {

                        activeProtocol = tempActiveProtocol;

                        NotifyActiveDependentProperties();

                    }



                    if (activeProtocol != string.Empty)

                    {

                        RequestExecuteOnServer(SerialControlModuleName, "GetXddInfo", activeProtocol + ".xdd", String.Empty,

                            GetXddInfoComplete);

                    }

                }

            }

            catch

            {

                NotifyActiveDependentProperties();

            }

        }

        private string applyFeedback;

        /// <summary>
        /// Resets ProtocolData first, so a null reply leaves it empty instead of keeping the
        /// previous protocol's data; the inputs request follows either way.
        /// </summary>
        private void GetXddInfoComplete(object sender, ExecuteCompletedEventArgs e)

        {

            ProtocolData = String.Empty;



            if (e.Result != null)

            {

                ProtocolData = e.Result.Result;

            }

            InitInputs();
            NotifyPropertyChanged(PropertyNames.ProtocolData);
        }



        /// <summary>
        /// Maps each SerialFlowControl value, in the order Enum&lt;SerialFlowControl&gt;.GetValues
        /// returns them, to its display text. A value with no entry in flowControlItems makes the
        /// dictionary indexer throw KeyNotFoundException.
        /// </summary>
        private IEnumerable<string> GetFlowControlItems()

        {

            var items = new List<string>();



            foreach (SerialFlowControl flowControl in Enum<SerialFlowControl>.GetValues())

            {

                items.Add(flowControlItems[flowControl]);

            }



            return items;

        }


        /// <summary>
        /// Rebuilds the list with "Disabled" always first, then the server's names, trimmed and
        /// with empty pieces dropped. For example, the reply "A;B" gives Disabled, A, B and the
        /// flat list "Disabled, A, B". A null reply leaves both lists unchanged.
        /// </summary>
        private void GetProtocolsComplete(object sender, ExecuteCompletedEventArgs e)

        {

            if (e.Result != null)

            {

                // Saved here and restored in the finally block, so any write to ActiveProtocol
                // while the bound list is cleared and refilled is undone; the notices are raised
                // even if parsing throws.
                string tempActiveProtocol = activeProtocol;



                try

                {

                    string protocolsFlat = e.Result.Result.Trim();

                    string[] protocolStrings = protocolsFlat.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);



                    protocolItems.Clear();

                    protocolItems.Add("Disabled");



                    foreach (string protocolString in protocolStrings)

                    {

                        protocolItems.Add(protocolString.Trim());

                    }

                    protocolItemsFlatList = String.Join(", ", protocolItems.ToArray());

                }

                finally

                {

                    activeProtocol = tempActiveProtocol;



                    NotifyPropertyChanged(PropertyNames.ProtocolItems);

                    NotifyPropertyChanged(PropertyNames.ProtocolItemsFlatList);



                    NotifyActiveDependentProperties();

                }

            }

        }



        private void InitializeBaudRateItems()

        {

            // "Custom..." comes first; the numbers here are the rates the BaudRate setter checks,
            // and any other rate counts as custom.
            baudRateItems.AddRange(new[]

            {

                "Custom...",

                "110",

                "300",

                "600",

                "1200"

                ,

                "2400",

                "4800",

                "9600",

                "14400"

                ,

                "19200",

                "38400",

                "57600",

                "115200"

            });

        }



        private void InitializeFlowControlItems()

        {

            flowControlItems.Add(SerialFlowControl.None, "None");

            flowControlItems.Add(SerialFlowControl.Hardware, "Hardware");

            // The display text "Xon/Xoff" differs from the enum name XonXoff, which is what
            // FlowControlItems lists.
            flowControlItems.Add(SerialFlowControl.XonXoff, "Xon/Xoff");

        }



        /// <summary>
        /// Called from the Active setter, GetActiveComplete, SetActiveProtocolComplete and the
        /// upload handler, so the list is fetched again after each of those.
        /// </summary>
        private void InitializeProtocolItems()

        {

            RequestExecuteOnServer(SerialControlModuleName, "GetProtocols", "", "", GetProtocolsComplete);

        }



        /// <summary>
        /// Announces every property computed from active, activeProtocol, Authenticated or
        /// useXddflag, plus ProtocolData; call it after changing any of those fields directly.
        /// </summary>
        private void NotifyActiveDependentProperties()

        {

            

            NotifyPropertyChanged(PropertyNames.Active);

            NotifyPropertyChanged(PropertyNames.ActiveProtocol);

            NotifyPropertyChanged(PropertyNames.AuthenticatedActive);

            NotifyPropertyChanged(PropertyNames.AuthenticatedVisibilityActive);

            NotifyPropertyChanged(PropertyNames.SaveCancelVisibleActive);

            NotifyPropertyChanged(PropertyNames.SettingsEnabled);
            NotifyPropertyChanged(PropertyNames.SettingsEnabledForNonXdd);

            NotifyPropertyChanged(PropertyNames.SettingsVisibility);

            NotifyPropertyChanged(PropertyNames.SettingsVisibilityInverted);

            NotifyPropertyChanged(PropertyNames.UnAuthenticatedVisibilityActive);

            NotifyPropertyChanged(PropertyNames.ProtocolData);

        }



        /// <summary>
        /// BaudRateCustom and BaudRateText are computed from baudRate and the custom flag, so every
        /// baud-rate change raises all three notices.
        /// </summary>
        private void NotifyBaudRateDependentProperties()

        {

            NotifyPropertyChanged(PropertyNames.BaudRate);

            NotifyPropertyChanged(PropertyNames.BaudRateCustom);

            NotifyPropertyChanged(PropertyNames.BaudRateText);

        }



        private void NotifyFlowControlDependentProperties()

        {

            NotifyPropertyChanged(PropertyNames.FlowControl);

            NotifyPropertyChanged("FlowControlItems");

        }



        /// <summary>
        /// When there is a reply, shows the applied name and starts a ten-second DispatcherTimer.
        /// The list is then fetched again. If active, as set by ApplyActiveProtocol, the settings
        /// and protocol are reloaded; otherwise SetBlankProperties empties the fields. The fetch
        /// and the branch run even when the reply is null.
        /// </summary>
        private void SetActiveProtocolComplete(object sender, ExecuteCompletedEventArgs e)

        {

            if (e.Result != null)

            {

                ApplyFeedback = "The '" + e.Result.Result + "' protocol has been applied";



                var timer = new DispatcherTimer();

                timer.Interval = new TimeSpan(0, 0, 10);

                timer.Tick += FeedbackTimerTick;

                timer.Start();

            }



            InitializeProtocolItems();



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



        /// <summary>
        /// Each apply creates its own timer, and stopping the one that fired makes the message
        /// clear only once per apply.
        /// </summary>
        private void FeedbackTimerTick(object sender, EventArgs e)

        {

            ApplyFeedback = String.Empty;



            if (sender is DispatcherTimer)

            {

                ((DispatcherTimer) sender).Stop();

            }

        }



        /// <summary>
        /// Goes through the public setters so each change raises its own notice.
        /// UseXddSerialSettings = 0 turns the Xdd switch off, which makes SettingsEnabledForNonXdd
        /// true while signed in.
        /// </summary>
        private void SetBlankProperties()

        {

            ComPort = 0;

            BaudRate = 0;

            DataBits = String.Empty;

            Parity = String.Empty;

            StopBits = String.Empty;

            FlowControl = String.Empty;

            TimeOut = 0;

            UseXddSerialSettings = 0;

            ProtocolData = String.Empty;



            NotifyActiveDependentProperties();

        }



        /// <summary>
        /// Nothing is sent when no file is chosen. The buffer is sized from the stream length, and
        /// the finally block closes the stream even if the read throws; the bytes then go to the
        /// server as UploadProtocolFile.
        /// </summary>
        private void UploadProtocolFileContents()

        {

            if (FileToUpload != null)
            {

                var reader = FileToUpload.OpenRead();

                byte[] ausgabe = new byte[reader.Length];

                try
                {

                    reader.Read(ausgabe, 0, (int)reader.Length);

                }

                finally
                {

                    reader.Close();

                }

                RequestExecuteUploadOnServer(SerialControlModuleName, "UploadProtocolFile", ausgabe, String.Empty,
                    UploadProtocolFileContentsComplete);

            }

        }



        /// <summary>
        /// A missing or empty reply is shown as a failure message, and any other reply text is
        /// shown as it is. The protocol list is fetched again either way, so a newly uploaded
        /// protocol can appear.
        /// </summary>
        public void UploadProtocolFileContentsComplete(object sender, ExecuteUploadCompletedEventArgs ea)

        {

            if (ea.Result == null || String.IsNullOrEmpty(ea.Result.Result))

            {

                UploadFeedback = "An error has occurred." + Environment.NewLine + "The protocol file was not uploaded";

            }

            else

            {

                UploadFeedback = ea.Result.Result;
            }

            NotifyPropertyChanged(PropertyNames.UploadFeedback);



            InitializeProtocolItems();

        }



        private void UploadProtocolFileName()

        {

            // Shown at once, even with no file chosen; in that case no request is made and the
            // message stays.
            UploadFeedback = "Uploading...";

            NotifyPropertyChanged(PropertyNames.UploadFeedback);



            if (FileToUpload != null)

            {

                RequestExecuteOnServer(SerialControlModuleName, "UploadProtocolFileName", FileToUpload.Name, "",

                    UploadProtocolFileNameComplete);

            }

        }



        private void UploadProtocolFileNameComplete(object sender, ExecuteCompletedEventArgs ea)

        {

            // Sends the file contents whatever the name reply held, including a null result.
            UploadProtocolFileContents();

        }

    }
}
