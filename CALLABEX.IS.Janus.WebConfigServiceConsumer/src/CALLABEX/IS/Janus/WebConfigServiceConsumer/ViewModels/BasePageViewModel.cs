/*
 * Base view model for configuration pages whose properties are tied to server module values by
 * ServerModulePropertyMap attributes. Once the Unity container is set, it builds a PropertyMap and
 * asks the web service for every mapped value. The reply is written into the properties by
 * reflection while PopulatingFromServer blocks change tracking. Later edits reach the PropertyMap
 * through PropertyChanged, so Save sends only dirty values. The restart flags are kept in
 * IntercommDictionary, and every web service call except Log is skipped while IsNetworkAvailable
 * is false.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Windows;
using System.Windows.Browser;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.wsWebConfigService;
using JanusViewModels;

namespace CALLABEX.IS.Janus.WebConfigServiceConsumer.ViewModels
{
    public abstract class BasePageViewModel : AuthenticatableObject
    {
        /// <summary>
        /// The key strings match the property names, so they double as PropertyChanged names.
        /// </summary>
        private const string HardRestartKey = "HardRestartRequired";
        private const string SoftRestartKey = "SoftRestartRequired";
        private static readonly string WebServiceUrl = string.Format("http://{0}:{1}/Default.aspx", System.Windows.Interop.SilverlightHost.Current.Source.Host, System.Windows.Interop.SilverlightHost.Current.Source.Port);
        private string iconUri;
        private bool isNetworkAvailable;
        private bool isWizard;
        private string pageTitle;
        private PropertyMap propertyMap;
        /// <summary>
        /// Set once the lost-connection message has been shown and never reset here, so the message
        /// appears at most once per instance.
        /// </summary>
        private bool okAlreadyClicked;
        private bool useRebootLogging;
        /// <summary>
        /// Subscribes to address changes and runs the check at once, so IsNetworkAvailable has a
        /// value before any server request is attempted.
        /// </summary>
        public BasePageViewModel()
        {
            NetworkChange.NetworkAddressChanged += NetworkChangeNetworkAddressChanged;
            DoActionNetworkStatusChanged(this, EventArgs.Empty);
        }
        public event EventHandler ClearBusyRequested;
        public event EventHandler RestartRequiredChanged;
        public event EventHandler<BusyRequestArgs> ShowBusyRequested;
        public event EventHandler NetworkStatusChanged;
        public bool HardRestartRequired
        {
            get
            {
                // A missing key reads as false; a stored value is cast to bool, so a non-bool
                // value under this key throws InvalidCastException.
                return IntercommDictionary.ContainsKey(HardRestartKey) && (bool)IntercommDictionary[HardRestartKey];
            }
            set
            {
                IntercommDictionary[HardRestartKey] = value;
                NotifyPropertyChanged(HardRestartKey);
                NotifyPropertyChanged("RestartRequired");
                // Setting this flag to true clears the soft flag, and the soft setter refuses true
                // while this one is set, so through these setters the two flags are never both
                // true.
                if (value)
                {
                    SoftRestartRequired = false;
                }
                // When value is true, RestartRequiredChanged is raised twice: once by the soft
                // setter above and once here.
                RaiseRestartRequiredChanged();
            }
        }
        public string IconUri
        {
            get
            {
                return iconUri;
            }
            set
            {
                iconUri = value;
                NotifyPropertyChanged("IconUri");
            }
        }
        public bool IsNetworkAvailable
        {
            get
            {
                return isNetworkAvailable;
            }
            set
            {
                if (isNetworkAvailable != value)
                {
                    isNetworkAvailable = value;
                    NotifyPropertyChanged("IsNetworkAvailable");
                }
                // This check runs on every set, even when the value does not change, and
                // okAlreadyClicked keeps it from showing the message a second time.
                if ((!isNetworkAvailable) && (!okAlreadyClicked))
                {
                    ShowMessageBox(new MessageBoxArgs { Text = "Connection to the server has been lost. You will be logged out automatically.\nPlease check your network status and login again when the problem is resolved.", Caption = "Network Status", Buttons = MessageBoxButton.OK });
                    okAlreadyClicked = true;
                }
            }
        }
        public bool IsWizard
        {
            get
            {
                return isWizard;
            }
            set
            {
                if (value != isWizard)
                {
                    isWizard = value;
                    NotifyPropertyChanged("IsWizard");
                    // SaveCancelVisible depends on isWizard, so it is re-notified; IsWizardChanged
                    // lets derived pages react after the notifications.
                    NotifyPropertyChanged("SaveCancelVisible");
                    IsWizardChanged();
                }
            }
        }
        public string PageTitle
        {
            get
            {
                return pageTitle;
            }
            set
            {
                pageTitle = value;
                NotifyPropertyChanged("PageTitle");
            }
        }
        /// <summary>
        /// True only while DefaultServerFacadeDataRequestCompleted applies a reply. A custom
        /// completion passed to PopulateFromServer replaces that handler, so any property writes it
        /// makes are tracked as edits.
        /// </summary>
        protected bool PopulatingFromServer { get; private set; }
        public double PowerBarOpacity { get; set; }
        public bool RestartRequired
        {
            get
            {
                return HardRestartRequired || SoftRestartRequired;
            }
        }
        public bool SaveCancelVisible
        {
            get { return GetSaveCancelVisible(); }
        }
        public bool SoftRestartRequired
        {
            get
            {
                return IntercommDictionary.ContainsKey(SoftRestartKey) && (bool)IntercommDictionary[SoftRestartKey];
            }
            set
            {
                // Setting false always applies, while setting true is ignored when a hard restart
                // is pending.
                if (!value || !HardRestartRequired)
                {
                    IntercommDictionary[SoftRestartKey] = value;
                    NotifyPropertyChanged(SoftRestartKey);
                    NotifyPropertyChanged("RestartRequired");
                    RaiseRestartRequiredChanged();
                }
            }
        }
        /// <summary>
        /// The attribute ties this property to the UseRebootLogging value of the WizardConfig
        /// module, so the server fetch fills it through bool.Parse in
        /// ApplySinglePropertyByReflection.
        /// </summary>
        [ServerModulePropertyMap("WizardConfig", "UseRebootLogging")]
        public bool UseRebootLogging
        {
            get
            {
                return useRebootLogging;
            }

            set
            {
                if (value != useRebootLogging)
                {
                    useRebootLogging = value;
                    NotifyPropertyChanged("UseRebootLogging");
                }
            }
        }
        /// <summary>
        /// The fetch is asynchronous, so ClearValues runs before the reply arrives; the reply's
        /// writes are then not tracked, because PopulatingFromServer is set while they are applied.
        /// </summary>
        public virtual void Cancel()
        {
            PopulateFromServer();
            propertyMap.ClearValues();
            OnCancel();
        }
        /// <summary>
        /// Sets IsNetworkAvailable from the operating system first and, if that reports a network,
        /// probes WebServiceUrl asynchronously; only a failed probe changes the flag, to false.
        /// NetworkStatusChanged is raised at once, without waiting for the probe.
        /// </summary>
        public void DoActionNetworkStatusChanged(object sender, EventArgs e)
        {
            IsNetworkAvailable = NetworkInterface.GetIsNetworkAvailable();
            if (IsNetworkAvailable)
            {
                var webClient = new WebClient();
                webClient.DownloadStringCompleted += TestConnectionToServerCompleted;
                webClient.DownloadStringAsync(new Uri(WebServiceUrl));
            }

            if (NetworkStatusChanged != null)
            {
                NetworkStatusChanged(this, e);
            }
        }

        /// <summary>
        /// A successful download leaves IsNetworkAvailable unchanged, and its content is ignored.
        /// </summary>
        private void TestConnectionToServerCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                IsNetworkAvailable = false;
            }
        }

        /// <summary>
        /// Uses a new consumer for each call and, unlike the other server calls, does not check
        /// IsNetworkAvailable first.
        /// </summary>
        public void Log(string type, string action, string source)
        {
            var sc = NewWebServiceConsumer();
            sc.Log(type, action, source);
        }

        /// <summary>
        /// Sends a Restart request with param LogOff and no completion, so the result is not
        /// observed.
        /// </summary>
        public void LogOff()
        {
            RequestExecuteOnServer("PowerConfig", "Restart", "LogOff", string.Empty, null);
        }

        /// <summary>
        /// Step 1 of the reboot log is written here, and step 2 is written inside
        /// RequestExecuteOnServer on the consumer that sends the request. If the network is
        /// unavailable, nothing is sent and RebootComplete never runs.
        /// </summary>
        public void Reboot()
        {
            if (useRebootLogging)
            {
                Log("Reboot", "1 of 6 - Reboot Request", "BasePageViewModel");
            }

            RequestExecuteOnServer("PowerConfig", "Restart", "Reboot", string.Empty, RebootComplete);
        }

        /// <summary>
        /// Clears the hard-restart flag before rebooting. The Firefox text asks the user to close
        /// the page, because RebootComplete closes the window only in other browsers.
        /// </summary>
        public void RebootWithMessage()
        {
            HardRestartRequired = false;
            string message = HtmlPage.BrowserInformation.UserAgent.Contains("Firefox")
                ? "The Server is about to be rebooted. Please close this page and \nthen wait about 5 minutes before accessing it again."
                : "The Server is about to be rebooted. This page will now be closed.\n Please try accessing this page again in about 5 minutes.";
            ShowMessageBox(new MessageBoxArgs { Text = message, Caption = "Server Reboot", Buttons = MessageBoxButton.OK });
            Reboot();
        }
        /// <summary>
        /// Restart flags are first recomputed from the derived page, then only dirty values are
        /// sent. ClearValues runs straight away, because SetConfigAsync is given no completion to
        /// wait on.
        /// </summary>
        public virtual void Save()
        {
            UpdateRestartRequired();
            SaveDataToServer(propertyMap.GetDirtyParams());
            propertyMap.ClearValues();
        }
        /// <summary>
        /// Sends a Restart request with param Hibernate and no completion.
        /// </summary>
        public void Standby()
        {
            RequestExecuteOnServer("PowerConfig", "Restart", "Hibernate", string.Empty, null);
        }
        /// <summary>
        /// A replaced dictionary can change both restart flags, so both names are re-notified and
        /// the event is raised.
        /// </summary>
        protected override void AfterSetDictionary()
        {
            base.AfterSetDictionary();
            NotifyPropertyChanged(SoftRestartKey);
            NotifyPropertyChanged(HardRestartKey);
            RaiseRestartRequiredChanged();
        }
        /// <summary>
        /// The PropertyMap is created here rather than in the constructor, so Save, Cancel and the
        /// name lookups need this to have run first, or propertyMap is null.
        /// </summary>
        protected override void AfterSetUnityContainer()
        {
            base.AfterSetUnityContainer();
            propertyMap = new PropertyMap(this);
            PopulateFromServer();
        }
        /// <summary>
        /// Applies each name-value pair of one module; names with no matching mapped property are
        /// ignored.
        /// </summary>
        protected void ApplyServerDataByReflection(ConfigModuleParameters data)
        {
            foreach (var d in data.ParamValues)
            {
                ApplySinglePropertyByReflection(data.ModuleName, d.Key, d.Value);
            }
        }
        protected void ApplyServerDataByReflection(IEnumerable<ConfigModuleParameters> collection)
        {
            foreach (var configModuleParameters in collection)
            {
                ApplyServerDataByReflection(configModuleParameters);
            }
        }
        /// <summary>
        /// Finds the writable property mapped to the module and name, then converts the text.
        /// Strings, including null, are assigned as they are. Enums are parsed case-insensitively,
        /// and bad values are silently skipped. Null or empty text yields a default instance, for
        /// example "" into an int gives 0. Any other text goes through the type's static
        /// Parse(string), for example "True" into a bool gives true. A type with no such Parse
        /// throws ArgumentException.
        /// </summary>
        protected void ApplySinglePropertyByReflection(string inModuleName, string inName, string inValue)
        {
            var property = GetPropertyByServerValueName(inModuleName, inName);
            if ((property != null) && property.CanWrite)
            {
                if (property.PropertyType == typeof(string))
                {
                    property.SetValue(this, inValue, null);
                }
                else if (property.PropertyType.IsEnum && inValue != null)
                {
                    try
                    {
                        property.SetValue(this, Enum.Parse(property.PropertyType, inValue, true), null);
                    }
                    catch (Exception)
                    {
                        // Error: Value not valid for conversion.
                    }
                }
                else
                {
                    // The default comes from Activator.CreateInstance, so value types get their
                    // zero value and reference types with a public parameterless constructor get a
                    // new instance.
                    if (string.IsNullOrEmpty(inValue) && (property.PropertyType.IsValueType || TypeHasDefaultConstructor(property.PropertyType)))
                    {
                        var defaultValue = Activator.CreateInstance(property.PropertyType);
                        property.SetValue(this, defaultValue, null);
                    }
                    else
                    {
                        var method = property.PropertyType.GetMethod("Parse", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(string) }, null);
                        if (method != null)
                        {
                            // An exception thrown by Parse, such as a FormatException for "abc"
                            // into an int, reaches the caller wrapped in a
                            // TargetInvocationException.
                            var parsedValue = method.Invoke(null, new object[] { inValue });
                            property.SetValue(this, parsedValue, null);
                        }
                        else
                        {
                            throw new ArgumentException(string.Format("Type \"{0}\" contains no public static Parse(String) method.Unable to automatically invoke property setter via reflection..", property.PropertyType), "inModuleName");
                        }
                    }
                }
            }
        }
        /// <summary>
        /// SaveCancelVisible depends on Authenticated, so it is re-notified whenever authentication
        /// changes.
        /// </summary>
        protected override void AuthenticationChanged(bool authenticated)
        {
            base.AuthenticationChanged(authenticated);
            NotifyPropertyChanged("SaveCancelVisible");
        }
        protected void ClearBusy()
        {
            if (ClearBusyRequested != null)
            {
                ClearBusyRequested(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Returns the first module whose name matches, or null if none does; a null collection
        /// throws.
        /// </summary>
        protected ConfigModuleParameters FindModule(ObservableCollection<ConfigModuleParameters> modules, string moduleName)
        {
            if (modules == null)
            {
                throw new ArgumentNullException("modules");
            }

            var module = modules.FirstOrDefault(module1 => module1.ModuleName == moduleName);
            return module;
        }
        protected IEnumerable<string> GetClientPropertyNames(string moduleName)
        {
            return propertyMap.GetClientPropertyNames(moduleName);
        }
        /// <summary>
        /// Collects the names of the type's public fields, not its properties.
        /// </summary>
        protected ObservableCollection<string> GetDefinedPropertyNames(Type type)
        {
            var properties = new ObservableCollection<string>();
            foreach (var property in type.GetFields())
            {
                properties.Add(property.Name);
            }
            return properties;
        }
        /// <summary>
        /// Save and Cancel are shown only to an authenticated user, and never in wizard mode.
        /// </summary>
        protected virtual bool GetSaveCancelVisible()
        {
            return Authenticated && !isWizard;
        }
        protected IEnumerable<string> GetServerPropertyNames(string moduleName)
        {
            return propertyMap.GetServerPropertyNames(moduleName);
        }
        protected virtual void IsWizardChanged()
        {
        }
        /// <summary>
        /// Creates a request that asks the server for the values of the given module.
        /// </summary>
        /// <param name="sModuleName">The name of the server module.</param>
        /// <param name="sTag">The tag that identifies this particular request. This is a client field and the server will not handle this.</param>
        /// <returns>A ObservableCollection containing a single new ConfigModuleRequestParameters with the values set.</returns>
        protected static ObservableCollection<ConfigModuleRequestParameters> NewServerGetRequest(string sModuleName, string sTag)
        {
            var lRequest = new ObservableCollection<ConfigModuleRequestParameters>();

            var module = new ConfigModuleRequestParameters
            {
                ModuleName = sModuleName,
                Params = new ArrayOfString(),
                Tag = sTag
            };

            lRequest.Add(module);
            return lRequest;
        }
        /// <summary>
        /// Creates a request that asks the server for a single value of the given module.
        /// </summary>
        /// <param name="sModuleName">The name of the server module.</param>
        /// <param name="sTag">The tag that identifies this particular request. This is a client field and the server will not handle this.</param>
        /// <param name="sParamName">The name of the value to request.</param>
        /// <param name="sParamValue">Not used.</param>
        /// <returns>A ObservableCollection containing a single new ConfigModuleRequestParameters with the values set.</returns>
        protected static ObservableCollection<ConfigModuleRequestParameters> NewServerGetRequest(string sModuleName, string sTag, string sParamName, string sParamValue)
        {
            var lRequest = NewServerGetRequest(sModuleName, sTag);
            lRequest[0].Params.Add(sParamName);
            return lRequest;
        }
        /// <summary>
        /// Creates a request that sets values on the given module.
        /// </summary>
        /// <param name="sModuleName">The name of the server module.</param>
        /// <param name="sTag">The tag that identifies this particular request. This is a client field and the server will not handle this.</param>
        /// <returns>A ObservableCollection containing a single new ConfigModuleParameters with an empty value dictionary.</returns>
        protected static ObservableCollection<ConfigModuleParameters> NewServerSetRequest(string sModuleName, string sTag)
        {
            var lRequest = new ObservableCollection<ConfigModuleParameters>();

            var lParameters = new ConfigModuleParameters();
            lParameters.ModuleName = sModuleName;
            lParameters.ParamValues = new Dictionary<string, string>();
            lParameters.Tag = sTag;

            lRequest.Add(lParameters);
            return lRequest;
        }

        /// <summary>
        /// Creates a request that sets a single value on the given module.
        /// </summary>
        /// <param name="sModuleName">The name of the server module.</param>
        /// <param name="sTag">The tag that identifies this particular request. This is a client field and the server will not handle this.</param>
        /// <param name="sParamName">The name of the value to send.</param>
        /// <param name="sParamValue">The value to send.</param>
        /// <returns>A ObservableCollection containing a single new ConfigModuleParameters with the values set.</returns>
        protected ObservableCollection<ConfigModuleParameters> NewServerSetRequest(string sModuleName, string sTag, string sParamName, string sParamValue)
        {
            // The name is added to the fresh dictionary, so a single call cannot hit a duplicate
            // key.
            var lRequest = ViewModels.BasePageViewModel.NewServerSetRequest(sModuleName, sTag);
            lRequest[0].ParamValues.Add(sParamName, sParamValue);
            return lRequest;
        }
        /// <summary>
        /// Called after the page's changes have been cancelled.
        /// </summary>
        protected virtual void OnCancel()
        {
        }
        /// <summary>
        /// Builds one request per mapped module that lists all of its server value names, with no
        /// Tag. It subscribes change tracking before sending, and sends nothing when the network is
        /// unavailable.
        /// </summary>
        protected virtual void PopulateFromServer(EventHandler<GetConfigCompletedClientSideEventArgs> completion)
        {
            if (IsNetworkAvailable)
            {
                var requests = new List<ConfigModuleRequestParameters>();
                foreach (var module in propertyMap.GetModuleNames())
                {
                    var names = propertyMap.GetServerPropertyNames(module);
                    var parameters = new ArrayOfString();
                    foreach (var name in names)
                    {
                        parameters.Add(name);
                    }
                    requests.Add(new ConfigModuleRequestParameters { ModuleName = module, Params = parameters });
                }
                PropertyChanged += BasePageViewModelPropertyChanged;
                RequestDataFromServer(requests, completion);
            }
        }
        protected virtual void PopulateFromServer()
        {
            PopulateFromServer(null);
        }
        /// <summary>
        /// Uses the webservice to get the requested information.
        /// </summary>
        /// <param name="requests">The information the server should return.</param>
        protected void RequestDataFromServer(IEnumerable<ConfigModuleRequestParameters> requests)
        {
            this.RequestDataFromServer(requests, null);
        }
        /// <summary>
        /// Uses the webservice to get the requested information.
        /// </summary>
        /// <param name="requests">The information the server should return.</param>
        /// <param name="completion">The method called when the request has returned.</param>
        protected void RequestDataFromServer(IEnumerable<ConfigModuleRequestParameters> requests, EventHandler<GetConfigCompletedClientSideEventArgs> completion)
        {
            // The null check on requests is reached only when the network is available; otherwise
            // the call silently does nothing.
            if (IsNetworkAvailable)
            {
                if (requests == null)
                {
                    throw new ArgumentNullException("requests");
                }

                var consumer = NewWebServiceConsumer();
                var requestInfo = new ObservableCollection<ConfigModuleRequestParameters>();

                // Fill requestInfo with all the requests
                foreach (var r in requests)
                {
                    requestInfo.Add(r);
                }

                // A supplied completion replaces the default handler, so the reply is applied by
                // reflection only if that completion does it itself.
                if (completion != null)
                {
                    consumer.GetConfigCompleted += completion;
                }
                else
                {
                    consumer.GetConfigCompleted += DefaultServerFacadeDataRequestCompleted;
                }


                consumer.GetConfigAsync(CurrentUserName, requestInfo);
            }
        }
        /// <summary>
        /// Asks the server to execute an upload method of the given module.
        /// </summary>
        /// <param name="moduleName">The name of the server module.</param>
        /// <param name="methodName">The method to execute on the module.</param>
        /// <param name="param">The data passed to the method.</param>
        /// <param name="tag"> The tag that identifies this particular request. This value is a client local value and ignored by the server.</param>
        /// <param name="completion">The method called when the request has returned.</param>
        protected void RequestExecuteUploadOnServer(string moduleName, string methodName, object param, string tag, EventHandler<ExecuteUploadCompletedEventArgs> completion)
        {
            // With no completion, nothing listens for the upload result.
            if (IsNetworkAvailable)
            {
                var consumer = NewWebServiceConsumer();
                if (completion != null)
                {
                    consumer.ExecuteUploadCompleted += completion;
                }

                consumer.ExecuteUploadAsync(CurrentUserName, moduleName, methodName, param, tag);
            }
        }

        protected void RequestExecuteOnServer(string moduleName, string methodName, string param, string tag, EventHandler<ExecuteCompletedEventArgs> completion = null)
        {
            if (IsNetworkAvailable)
            {
                var consumer = NewWebServiceConsumer();

                // Step 2 is logged only for this exact module, method and param and only when
                // UseRebootLogging is set; it uses the same consumer, just before ExecuteAsync.
                if (moduleName == "PowerConfig" && methodName == "Restart" && param == "Reboot" && useRebootLogging)
                {
                    consumer.Log("Reboot", "2 of 6 - Reboot Request", "RequestExecuteOnServer");
                }

                if (completion != null)
                {
                    consumer.ExecuteCompleted += completion;
                }

                consumer.ExecuteAsync(CurrentUserName, moduleName, methodName, param, tag);
            }
        }
        /// <summary>
        /// Sends without a completion handler, so success or failure is not observed here.
        /// </summary>
        protected void SaveDataToServer(ObservableCollection<ConfigModuleParameters> parameters)
        {
            if (IsNetworkAvailable)
            {
                var consumer = NewWebServiceConsumer();
                consumer.SetConfigAsync(CurrentUserName, parameters);
            }
        }
        protected void SaveDataToServer(string moduleName, Dictionary<string, string> values)
        {
            var dictionaries = new ObservableCollection<ConfigModuleParameters> { new ConfigModuleParameters { ModuleName = moduleName, ParamValues = values } };
            SaveDataToServer(dictionaries);
        }
        /// <summary>
        /// The value is sent as value.ToString(), so a null value throws a NullReferenceException
        /// when the network is available.
        /// </summary>
        protected void SendSingleValueToServer(string moduleName, string valueName, object value)
        {
            if (IsNetworkAvailable)
            {
                var dictionaries = new ObservableCollection<ConfigModuleParameters> { new ConfigModuleParameters { ModuleName = moduleName, ParamValues = new Dictionary<string, string> { { valueName, value.ToString() } } } };
                var consumer = NewWebServiceConsumer();
                consumer.SetConfigAsync(CurrentUserName, dictionaries);
            }
        }
        protected void ShowBusy()
        {
            ShowBusy(string.Empty);
        }
        protected void ShowBusy(string busyMessage)
        {
            if (ShowBusyRequested != null)
            {
                ShowBusyRequested(this, new BusyRequestArgs(busyMessage));
            }
        }

        /// <summary>
        /// Only changes made outside server population reach the PropertyMap as edits.
        /// </summary>
        private void BasePageViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!PopulatingFromServer)
            {
                propertyMap.ValueChanged(e.PropertyName);
            }
        }
        /// <summary>
        /// The finally block clears PopulatingFromServer even when applying a value throws, for
        /// example the ArgumentException for a type without Parse.
        /// </summary>
        private void DefaultServerFacadeDataRequestCompleted(object sender, GetConfigCompletedClientSideEventArgs e)
        {
            try
            {
                PopulatingFromServer = true;
                if (e != null)
                {
                    ApplyServerDataByReflection(e.Result);
                }
            }
            finally
            {
                PopulatingFromServer = false;
            }
        }

        /// <summary>
        /// Scans every public property and its attributes on each call and returns the first
        /// property whose map attribute matches both the module and the value name.
        /// </summary>
        private PropertyInfo GetPropertyByServerValueName(string module, string name)
        {
            foreach (var property in GetType().GetProperties())
            {
                // Get a list of all the attributes of this value, just so we know which values 
                // on the server control which ones on the client. The server doesn't know about this UI.
                foreach (var attribute in Attribute.GetCustomAttributes(property))
                {
                    var mapAttribute = attribute as ServerModulePropertyMapAttribute;
                    if (mapAttribute != null && mapAttribute.ModuleName == module && mapAttribute.ValueName == name)
                    {
                        return property;
                    }
                }
            }
            return null;
        }
        private void NetworkChangeNetworkAddressChanged(object sender, EventArgs e)
        {
            DoActionNetworkStatusChanged(sender, e);
        }
        private void RaiseRestartRequiredChanged()
        {
            if (RestartRequiredChanged != null)
            {
                RestartRequiredChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Closes the browser window through script after the reboot request completes, except in
        /// Firefox.
        /// </summary>
        private static void RebootComplete(object sender, ExecuteCompletedEventArgs ea)
        {
            if (!HtmlPage.BrowserInformation.UserAgent.Contains("Firefox"))
            {
                HtmlPage.Window.Eval("window.open('', '_self', ''); window.close();");
            }
        }
        /// <summary>
        /// Checks for a public instance constructor that takes no parameters.
        /// </summary>
        private static bool TypeHasDefaultConstructor(Type type)
        {
            return type.GetConstructor(System.Reflection.BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null) != null;
        }

        /// <summary>
        /// Derived pages report which restart their pending changes need.
        /// </summary>
        protected abstract RestartKind GetRequiredRestartKind();
        /// <summary>
        /// Example: Hard sets hard true, which clears soft, then soft false; Soft sets hard false,
        /// then soft true; any other kind clears both.
        /// </summary>
        protected void UpdateRestartRequired()
        {
            var restartKind = this.GetRequiredRestartKind();
            this.HardRestartRequired = (restartKind == RestartKind.Hard);
            this.SoftRestartRequired = (restartKind == RestartKind.Soft);
        }
    }
}
