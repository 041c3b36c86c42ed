// The rest of the client of the web console's SOAP service (041's WebConfigService.asmx), in the event-based form a
// Silverlight service reference has: message contracts, data contracts, completed-event arguments and the client class.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace CALLABEX.IS.Janus.WebConfigServiceConsumer.wsWebConfigService
{
    /// <summary>
    /// An unwrapped message contract adds no wrapper element, so the Login element named below is
    /// the whole SOAP body; every request and response pair that follows uses the same pattern with
    /// its own element name.
    /// </summary>
    [MessageContract(IsWrapped = false)]
    public class LoginRequest
    {
        [MessageBodyMember(Name = "Login", Namespace = "http://signage-config.example/signage/", Order = 0)]
        public LoginRequestBody Body;
    }

    /// <summary>
    /// Order fixes the element sequence user, userMd5, passwordMd5; EmitDefaultValue = false leaves
    /// a null member out of the XML instead of sending it empty.
    /// </summary>
    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public class LoginRequestBody
    {
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public string user;
        [DataMember(EmitDefaultValue = false, Order = 1)]
        public string userMd5;
        [DataMember(EmitDefaultValue = false, Order = 2)]
        public string passwordMd5;
    }

    [MessageContract(IsWrapped = false)]
    public class LoginResponse
    {
        /// <summary>
        /// The reply element is LoginResponse, in the same namespace as the request.
        /// </summary>
        [MessageBodyMember(Name = "LoginResponse", Namespace = "http://signage-config.example/signage/", Order = 0)]
        public LoginResponseBody Body;
    }

    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public class LoginResponseBody
    {
        /// <summary>
        /// With EmitDefaultValue = false a false result is not written, and a reply without the
        /// element reads as false.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public bool LoginResult;
    }

    [MessageContract(IsWrapped = false)]
    public class LogoutRequest
    {
        [MessageBodyMember(Name = "Logout", Namespace = "http://signage-config.example/signage/", Order = 0)]
        public LogoutRequestBody Body;
    }

    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public class LogoutRequestBody
    {
        /// <summary>
        /// Logout carries the name and its hash but no password hash.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public string user;
        [DataMember(EmitDefaultValue = false, Order = 1)]
        public string userMd5;
    }

    [MessageContract(IsWrapped = false)]
    public class LogoutResponse
    {
        [MessageBodyMember(Name = "LogoutResponse", Namespace = "http://signage-config.example/signage/", Order = 0)]
        public LogoutResponseBody Body;
    }

    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public class LogoutResponseBody
    {
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public bool LogoutResult;
    }

    [MessageContract(IsWrapped = false)]
    public class ChangeLoginDetailsRequest
    {
        [MessageBodyMember(Name = "ChangeLoginDetails", Namespace = "http://signage-config.example/signage/", Order = 0)]
        public ChangeLoginDetailsRequestBody Body;
    }

    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public class ChangeLoginDetailsRequestBody
    {
        /// <summary>
        /// The old and the new name and password hashes travel in one request, beside the plain
        /// user name.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public string user;
        [DataMember(EmitDefaultValue = false, Order = 1)]
        public string userOldMd5;
        [DataMember(EmitDefaultValue = false, Order = 2)]
        public string passwordOldMd5;
        [DataMember(EmitDefaultValue = false, Order = 3)]
        public string userNewMd5;
        [DataMember(EmitDefaultValue = false, Order = 4)]
        public string passwordNewMd5;
    }

    [MessageContract(IsWrapped = false)]
    public class ChangeLoginDetailsResponse
    {
        [MessageBodyMember(Name = "ChangeLoginDetailsResponse", Namespace = "http://signage-config.example/signage/", Order = 0)]
        public ChangeLoginDetailsResponseBody Body;
    }

    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public class ChangeLoginDetailsResponseBody
    {
        /// <summary>
        /// An absent element reads as false, the same as an explicit false result.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public bool ChangeLoginDetailsResult;
    }

    [MessageContract(IsWrapped = false)]
    public class ExecuteUploadRequest
    {
        [MessageBodyMember(Name = "ExecuteUpload", Namespace = "http://signage-config.example/signage/", Order = 0)]
        public ExecuteUploadRequestBody Body;
    }

    /// <summary>
    /// The same fields as ExecuteRequestBody, except param, which is typed object here and string
    /// there.
    /// </summary>
    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public class ExecuteUploadRequestBody
    {
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public string user;
        [DataMember(EmitDefaultValue = false, Order = 1)]
        public string moduleName;
        [DataMember(EmitDefaultValue = false, Order = 2)]
        public string methodName;
        [DataMember(EmitDefaultValue = false, Order = 3)]
        public object param;
        [DataMember(EmitDefaultValue = false, Order = 4)]
        public string tag;
    }

    [MessageContract(IsWrapped = false)]
    public class ExecuteUploadResponse
    {
        [MessageBodyMember(Name = "ExecuteUploadResponse", Namespace = "http://signage-config.example/signage/", Order = 0)]
        public ExecuteUploadResponseBody Body;
    }

    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public class ExecuteUploadResponseBody
    {
        /// <summary>
        /// The answer is a RemoteExecuteResult, which can carry bytes in DataStreamWeb as well as
        /// the Result text.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public RemoteExecuteResult ExecuteUploadResult;
    }

    [MessageContract(IsWrapped = false)]
    public class ExecuteRequest
    {
        [MessageBodyMember(Name = "Execute", Namespace = "http://signage-config.example/signage/", Order = 0)]
        public ExecuteRequestBody Body;
    }

    /// <summary>
    /// Names a server module and one of its methods, with one string parameter and a tag.
    /// </summary>
    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public class ExecuteRequestBody
    {
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public string user;
        [DataMember(EmitDefaultValue = false, Order = 1)]
        public string moduleName;
        [DataMember(EmitDefaultValue = false, Order = 2)]
        public string methodName;
        /// <summary>
        /// One string only; PingService, for example, passes the plain address.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 3)]
        public string param;
        [DataMember(EmitDefaultValue = false, Order = 4)]
        public string tag;
    }

    [MessageContract(IsWrapped = false)]
    public class ExecuteResponse
    {
        [MessageBodyMember(Name = "ExecuteResponse", Namespace = "http://signage-config.example/signage/", Order = 0)]
        public ExecuteResponseBody Body;
    }

    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public class ExecuteResponseBody
    {
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public RemoteExecuteResult ExecuteResult;
    }

    [MessageContract(IsWrapped = false)]
    public class GetConfigRequest
    {
        [MessageBodyMember(Name = "GetConfig", Namespace = "http://signage-config.example/signage/", Order = 0)]
        public GetConfigRequestBody Body;
    }

    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public class GetConfigRequestBody
    {
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public string user;
        /// <summary>
        /// The modules and the parameter names asked for, each as a module name, a tag and a list
        /// of names.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 1)]
        public ObservableCollection<ConfigModuleRequestParameters> request;
    }

    [MessageContract(IsWrapped = false)]
    public class GetConfigResponse
    {
        [MessageBodyMember(Name = "GetConfigResponse", Namespace = "http://signage-config.example/signage/", Order = 0)]
        public GetConfigResponseBody Body;
    }

    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public class GetConfigResponseBody
    {
        /// <summary>
        /// The reply gives each module's values as name/value pairs.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public ObservableCollection<WebServiceConfigModuleParameters> GetConfigResult;
    }

    [MessageContract(IsWrapped = false)]
    public class GetMenuRequest
    {
        [MessageBodyMember(Name = "GetMenu", Namespace = "http://signage-config.example/signage/", Order = 0)]
        public GetMenuRequestBody Body;
    }

    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public class GetMenuRequestBody
    {
        /// <summary>
        /// GetMenu takes only the user name.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public string user;
    }

    [MessageContract(IsWrapped = false)]
    public class GetMenuResponse
    {
        [MessageBodyMember(Name = "GetMenuResponse", Namespace = "http://signage-config.example/signage/", Order = 0)]
        public GetMenuResponseBody Body;
    }

    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public class GetMenuResponseBody
    {
        /// <summary>
        /// The menu comes back as a list of MenuEntry items.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public ObservableCollection<MenuEntry> GetMenuResult;
    }

    [MessageContract(IsWrapped = false)]
    public class SetConfigRequest
    {
        [MessageBodyMember(Name = "SetConfig", Namespace = "http://signage-config.example/signage/", Order = 0)]
        public SetConfigRequestBody Body;
    }

    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public class SetConfigRequestBody
    {
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public string user;
        /// <summary>
        /// SetConfig sends values in the same type that GetConfig returns, so a fetched collection
        /// can be changed and sent back.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 1)]
        public ObservableCollection<WebServiceConfigModuleParameters> request;
    }

    [MessageContract(IsWrapped = false)]
    public class SetConfigResponse
    {
        [MessageBodyMember(Name = "SetConfigResponse", Namespace = "http://signage-config.example/signage/", Order = 0)]
        public SetConfigResponseBody Body;
    }

    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public class SetConfigResponseBody
    {
        /// <summary>
        /// The answer is a collection of the same type.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public ObservableCollection<WebServiceConfigModuleParameters> SetConfigResult;
    }

    [MessageContract(IsWrapped = false)]
    public class LogRequest
    {
        [MessageBodyMember(Name = "Log", Namespace = "http://signage-config.example/signage/", Order = 0)]
        public LogRequestBody Body;
    }

    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public class LogRequestBody
    {
        /// <summary>
        /// Log takes three text fields and no user.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public string type;
        [DataMember(EmitDefaultValue = false, Order = 1)]
        public string action;
        [DataMember(EmitDefaultValue = false, Order = 2)]
        public string source;
    }

    [MessageContract(IsWrapped = false)]
    public class LogResponse
    {
        [MessageBodyMember(Name = "LogResponse", Namespace = "http://signage-config.example/signage/", Order = 0)]
        public LogResponseBody Body;
    }

    /// <summary>
    /// The body is empty because Log returns nothing, which is why LogAsync raises a plain
    /// AsyncCompletedEventArgs.
    /// </summary>
    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public class LogResponseBody
    {
    }
    /// <summary>
    /// KnownType lets a member declared as ConfigModuleParametersBase carry any of the three
    /// derived types. Base members are written first, so a ConfigModuleRequestParameters goes out
    /// as ModuleName, Tag and then Params, although Params also has Order = 0.
    /// </summary>
    [DataContract(Namespace = "http://signage-config.example/signage/")]
    [KnownType(typeof(ConfigModuleRequestParameters))]
    [KnownType(typeof(WebServiceConfigModuleParameters))]
    [KnownType(typeof(RemoteExecuteResult))]
    public class ConfigModuleParametersBase
    {
        /// <summary>
        /// Inherited by the request, value and result types, so each of them carries the module it
        /// belongs to.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public string ModuleName { get; set; }

        [DataMember(EmitDefaultValue = false, Order = 1)]
        public string Tag { get; set; }
    }

    /// <summary>
    /// Each parameter name is written as a string element inside an ArrayOfString element, in place
    /// of the default collection names.
    /// </summary>
    [CollectionDataContract(Name = "ArrayOfString", Namespace = "http://signage-config.example/signage/", ItemName = "string")]
    public class ArrayOfString : ObservableCollection<string>
    {
    }

    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public class ConfigModuleRequestParameters : ConfigModuleParametersBase
    {
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public ArrayOfString Params { get; set; }
    }

    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public class WebServiceConfigModuleParameters : ConfigModuleParametersBase
    {
        /// <summary>
        /// A list of pairs, which, unlike the Dictionary in ConfigModuleParameters, can hold the
        /// same name twice.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public ObservableCollection<WebServiceConfigModuleParamValue> ParamValues { get; set; }
    }

    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public class WebServiceConfigModuleParamValue
    {
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public string Name { get; set; }

        /// <summary>
        /// A null Value is left out of the XML and reads back as null.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 1)]
        public string Value { get; set; }
    }

    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public class RemoteExecuteResult : ConfigModuleParametersBase
    {
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public string MethodName { get; set; }

        /// <summary>
        /// Result is the method's text answer; PingService parses it as a NetworkPingStatus name.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 1)]
        public string Result { get; set; }

        [DataMember(EmitDefaultValue = false, Order = 2)]
        public byte[] DataStreamWeb { get; set; }
    }

    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public class MenuEntry
    {
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public string TargetName { get; set; }

        [DataMember(EmitDefaultValue = false, Order = 1)]
        public string Content { get; set; }

        [DataMember(EmitDefaultValue = false, Order = 2)]
        public string FriendlyUri { get; set; }

        [DataMember(EmitDefaultValue = false, Order = 3)]
        public string UriMap { get; set; }

        /// <summary>
        /// AuthRequired and Visible have no EmitDefaultValue = false, so a false value is written
        /// out explicitly.
        /// </summary>
        [DataMember(Order = 4)]
        public bool AuthRequired { get; set; }

        [DataMember(Order = 5)]
        public bool Visible { get; set; }

        /// <summary>
        /// The string fields of an entry are omitted when null.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 6)]
        public string CustomData { get; set; }

        [DataMember(EmitDefaultValue = false, Order = 7)]
        public string SmallIconUri { get; set; }

        [DataMember(EmitDefaultValue = false, Order = 8)]
        public string LargeIconUri { get; set; }

        [DataMember(EmitDefaultValue = false, Order = 9)]
        public string PageTitle { get; set; }
    }

    /// <summary>
    /// The reply of a call: reading Result of a failed call throws, with the call's error as the inner exception.
    /// </summary>
    public class CompletedEventArgs<T> : AsyncCompletedEventArgs
    {
        private readonly T result;

        public CompletedEventArgs(T result, Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
            this.result = result;
        }

        public T Result
        {
            get
            {
                // RaiseExceptionIfNecessary also throws when Cancelled is true, but the client
                // always passes false for it, so only a failed call throws here; check Error
                // before reading Result.
                RaiseExceptionIfNecessary();
                return result;
            }
        }
    }

    public class LoginCompletedEventArgs : CompletedEventArgs<bool>
    {
        /// <summary>
        /// On a failed call the stored value is false, yet reading Result throws; Error tells a
        /// failure from a refused login.
        /// </summary>
        public LoginCompletedEventArgs(bool result, Exception error, bool cancelled, object userState)
            : base(result, error, cancelled, userState)
        {
        }
    }

    public class LogoutCompletedEventArgs : CompletedEventArgs<bool>
    {
        public LogoutCompletedEventArgs(bool result, Exception error, bool cancelled, object userState)
            : base(result, error, cancelled, userState)
        {
        }
    }

    public class ChangeLoginDetailsCompletedEventArgs : CompletedEventArgs<bool>
    {
        public ChangeLoginDetailsCompletedEventArgs(bool result, Exception error, bool cancelled, object userState)
            : base(result, error, cancelled, userState)
        {
        }
    }

    public class ExecuteUploadCompletedEventArgs : CompletedEventArgs<RemoteExecuteResult>
    {
        public ExecuteUploadCompletedEventArgs(RemoteExecuteResult result, Exception error, bool cancelled, object userState)
            : base(result, error, cancelled, userState)
        {
        }
    }

    /// <summary>
    /// The type that PingService handles.
    /// </summary>
    public class ExecuteCompletedEventArgs : CompletedEventArgs<RemoteExecuteResult>
    {
        public ExecuteCompletedEventArgs(RemoteExecuteResult result, Exception error, bool cancelled, object userState)
            : base(result, error, cancelled, userState)
        {
        }
    }

    public class GetConfigCompletedEventArgs : CompletedEventArgs<ObservableCollection<WebServiceConfigModuleParameters>>
    {
        /// <summary>
        /// GetConfig and SetConfig replies share the element type WebServiceConfigModuleParameters.
        /// </summary>
        public GetConfigCompletedEventArgs(ObservableCollection<WebServiceConfigModuleParameters> result, Exception error, bool cancelled, object userState)
            : base(result, error, cancelled, userState)
        {
        }
    }

    public class GetMenuCompletedEventArgs : CompletedEventArgs<ObservableCollection<MenuEntry>>
    {
        public GetMenuCompletedEventArgs(ObservableCollection<MenuEntry> result, Exception error, bool cancelled, object userState)
            : base(result, error, cancelled, userState)
        {
        }
    }

    public class SetConfigCompletedEventArgs : CompletedEventArgs<ObservableCollection<WebServiceConfigModuleParameters>>
    {
        public SetConfigCompletedEventArgs(ObservableCollection<WebServiceConfigModuleParameters> result, Exception error, bool cancelled, object userState)
            : base(result, error, cancelled, userState)
        {
        }
    }

    /// <summary>
    /// The reply of both connection tests, the web service's own and the one of the WinConfig service behind it.
    /// </summary>
    public class TestWebConnectionCompletedEventArgs : CompletedEventArgs<bool>
    {
        /// <summary>
        /// TestWinConnectionCompleted uses this type too.
        /// </summary>
        public TestWebConnectionCompletedEventArgs(bool result, Exception error, bool cancelled, object userState)
            : base(result, error, cancelled, userState)
        {
        }
    }

    /// <summary>
    /// Each XxxAsync method sends its request and raises XxxCompleted on the synchronization context of the caller (the UI
    /// thread, where there is one), with the error in the event arguments when the call fails.
    /// </summary>
    public class WebConfigServiceSoapClient : ClientBase<WebConfigServiceSoap>
    {
        /// <summary>
        /// The binding and the address come from the caller; nothing is read from configuration
        /// here.
        /// </summary>
        public WebConfigServiceSoapClient(Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// Each event is raised once per matching XxxAsync call, on the context captured when the
        /// call began.
        /// </summary>
        public event EventHandler<LoginCompletedEventArgs> LoginCompleted;
        public event EventHandler<LogoutCompletedEventArgs> LogoutCompleted;
        public event EventHandler<ChangeLoginDetailsCompletedEventArgs> ChangeLoginDetailsCompleted;
        public event EventHandler<ExecuteUploadCompletedEventArgs> ExecuteUploadCompleted;
        public event EventHandler<ExecuteCompletedEventArgs> ExecuteCompleted;
        public event EventHandler<GetConfigCompletedEventArgs> GetConfigCompleted;
        public event EventHandler<GetMenuCompletedEventArgs> GetMenuCompleted;
        public event EventHandler<SetConfigCompletedEventArgs> SetConfigCompleted;
        public event EventHandler<AsyncCompletedEventArgs> LogCompleted;
        public event EventHandler<TestWebConnectionCompletedEventArgs> TestWebConnectionCompleted;
        public event EventHandler<TestWebConnectionCompletedEventArgs> TestWinConnectionCompleted;

        public void LoginAsync(string user, string userMd5, string passwordMd5)
        {
            var request = new LoginRequest { Body = new LoginRequestBody { user = user, userMd5 = userMd5, passwordMd5 = passwordMd5 } };
            // error == null is tested first, so on failure the default null reply is never touched
            // and the result is false.
            InvokeAsync(callback => Channel.BeginLogin(request, callback, null), Channel.EndLogin,
                (reply, error) => Raise(LoginCompleted, new LoginCompletedEventArgs(error == null && reply.Body.LoginResult, error, false, null)));
        }

        public void LogoutAsync(string user, string userMd5)
        {
            var request = new LogoutRequest { Body = new LogoutRequestBody { user = user, userMd5 = userMd5 } };
            InvokeAsync(callback => Channel.BeginLogout(request, callback, null), Channel.EndLogout,
                (reply, error) => Raise(LogoutCompleted, new LogoutCompletedEventArgs(error == null && reply.Body.LogoutResult, error, false, null)));
        }

        public void ChangeLoginDetailsAsync(string user, string userOldMd5, string passwordOldMd5, string userNewMd5, string passwordNewMd5)
        {
            var request = new ChangeLoginDetailsRequest
            {
                Body = new ChangeLoginDetailsRequestBody { user = user, userOldMd5 = userOldMd5, passwordOldMd5 = passwordOldMd5, userNewMd5 = userNewMd5, passwordNewMd5 = passwordNewMd5 }
            };
            InvokeAsync(callback => Channel.BeginChangeLoginDetails(request, callback, null), Channel.EndChangeLoginDetails,
                (reply, error) => Raise(ChangeLoginDetailsCompleted, new ChangeLoginDetailsCompletedEventArgs(error == null && reply.Body.ChangeLoginDetailsResult, error, false, null)));
        }

        public void ExecuteUploadAsync(string user, string moduleName, string methodName, object param, string tag)
        {
            var request = new ExecuteUploadRequest { Body = new ExecuteUploadRequestBody { user = user, moduleName = moduleName, methodName = methodName, param = param, tag = tag } };
            // reply?. yields a null result when the call failed and reply is still its default.
            InvokeAsync(callback => Channel.BeginExecuteUpload(request, callback, null), Channel.EndExecuteUpload,
                (reply, error) => Raise(ExecuteUploadCompleted, new ExecuteUploadCompletedEventArgs(reply?.Body.ExecuteUploadResult, error, false, null)));
        }

        public void ExecuteAsync(string user, string moduleName, string methodName, string param, string tag)
        {
            var request = new ExecuteRequest { Body = new ExecuteRequestBody { user = user, moduleName = moduleName, methodName = methodName, param = param, tag = tag } };
            InvokeAsync(callback => Channel.BeginExecute(request, callback, null), Channel.EndExecute,
                (reply, error) => Raise(ExecuteCompleted, new ExecuteCompletedEventArgs(reply?.Body.ExecuteResult, error, false, null)));
        }

        public void GetConfigAsync(string user, ObservableCollection<ConfigModuleRequestParameters> request)
        {
            var message = new GetConfigRequest { Body = new GetConfigRequestBody { user = user, request = request } };
            // When the call succeeds but the reply has no GetConfigResult element, handlers get an
            // empty collection instead of null; after a failure, reading Result throws anyway.
            InvokeAsync(callback => Channel.BeginGetConfig(message, callback, null), Channel.EndGetConfig,
                (reply, error) => Raise(GetConfigCompleted, new GetConfigCompletedEventArgs(reply?.Body.GetConfigResult ?? new ObservableCollection<WebServiceConfigModuleParameters>(), error, false, null)));
        }

        public void GetMenuAsync(string user)
        {
            var request = new GetMenuRequest { Body = new GetMenuRequestBody { user = user } };
            // The same empty-collection fallback as GetConfigAsync.
            InvokeAsync(callback => Channel.BeginGetMenu(request, callback, null), Channel.EndGetMenu,
                (reply, error) => Raise(GetMenuCompleted, new GetMenuCompletedEventArgs(reply?.Body.GetMenuResult ?? new ObservableCollection<MenuEntry>(), error, false, null)));
        }

        public void SetConfigAsync(string user, ObservableCollection<WebServiceConfigModuleParameters> request)
        {
            var message = new SetConfigRequest { Body = new SetConfigRequestBody { user = user, request = request } };
            InvokeAsync(callback => Channel.BeginSetConfig(message, callback, null), Channel.EndSetConfig,
                (reply, error) => Raise(SetConfigCompleted, new SetConfigCompletedEventArgs(reply?.Body.SetConfigResult ?? new ObservableCollection<WebServiceConfigModuleParameters>(), error, false, null)));
        }

        public void LogAsync(string type, string action, string source)
        {
            var request = new LogRequest { Body = new LogRequestBody { type = type, action = action, source = source } };
            // The reply carries no data; only an error reaches the handlers.
            InvokeAsync(callback => Channel.BeginLog(request, callback, null), Channel.EndLog,
                (reply, error) => Raise(LogCompleted, new AsyncCompletedEventArgs(error, false, null)));
        }

        public void TestWebConnectionAsync()
        {
            // These two calls have no message contract: EndTestWebConnection returns the bool
            // itself, and a failure leaves the default false.
            InvokeAsync(callback => Channel.BeginTestWebConnection(callback, null), Channel.EndTestWebConnection,
                (reply, error) => Raise(TestWebConnectionCompleted, new TestWebConnectionCompletedEventArgs(reply, error, false, null)));
        }

        public void TestWinConnectionAsync()
        {
            InvokeAsync(callback => Channel.BeginTestWinConnection(callback, null), Channel.EndTestWinConnection,
                (reply, error) => Raise(TestWinConnectionCompleted, new TestWebConnectionCompletedEventArgs(reply, error, false, null)));
        }

        public void CloseAsync()
        {
            // BeginClose is reached through ICommunicationObject, EndClose is its callback, and no
            // Completed event follows.
            ICommunicationObject client = this;
            client.BeginClose(client.EndClose, null);
        }

        /// <summary>
        /// Runs inside the posted completion, so the event field is read then: handlers added after
        /// the XxxAsync call but before completion still run.
        /// </summary>
        private void Raise<T>(EventHandler<T> handler, T e) where T : EventArgs
        {
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Starts the call and hands its reply, or the error it failed with, to the completion on the caller's context.
        /// </summary>
        private static void InvokeAsync<TReply>(Func<AsyncCallback, IAsyncResult> begin, Func<IAsyncResult, TReply> end, Action<TReply, Exception> completed)
        {
            // CreateOperation captures SynchronizationContext.Current at the time of the call;
            // without one, completions run on a thread-pool thread.
            var operation = AsyncOperationManager.CreateOperation(null);
            try
            {
                // The callback runs wherever the channel finishes the call, usually not the UI
                // thread; end is called there, and whatever it throws, such as a fault or a
                // timeout, is kept as the error instead of escaping.
                begin(asyncResult =>
                {
                    var reply = default(TReply);
                    Exception error = null;
                    try
                    {
                        reply = end(asyncResult);
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    // Posting hands the reply and the error back to the captured context and ends
                    // the operation.
                    operation.PostOperationCompleted(state => completed(reply, error), null);
                });
            }
            catch (Exception e)
            {
                // If starting the call throws, the error still arrives through the Completed
                // event, not as an exception from XxxAsync.
                operation.PostOperationCompleted(state => completed(default(TReply), e), null);
            }
        }
    }
}
