// Client of the web console's SOAP service (041's WebConfigService.asmx): message contracts and data types of its
// operations, as a service reference generates them.
namespace HmsModule.WebConfigServiceReference {
    using System.Runtime.Serialization;
    using System.ServiceModel;


    [MessageContract(IsWrapped = false)]
    public partial class LoginRequest {
        [MessageBodyMember(Name = "Login", Namespace = "http://signage-config.example/signage/", Order = 0)]
        public LoginRequestBody Body;
    }

    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public partial class LoginRequestBody {
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public string user;
        [DataMember(EmitDefaultValue = false, Order = 1)]
        public string userMd5;
        [DataMember(EmitDefaultValue = false, Order = 2)]
        public string passwordMd5;
    }

    [MessageContract(IsWrapped = false)]
    public partial class LoginResponse {
        [MessageBodyMember(Name = "LoginResponse", Namespace = "http://signage-config.example/signage/", Order = 0)]
        public LoginResponseBody Body;
    }

    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public partial class LoginResponseBody {
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public bool LoginResult;
    }

    [MessageContract(IsWrapped = false)]
    public partial class LogoutRequest {
        [MessageBodyMember(Name = "Logout", Namespace = "http://signage-config.example/signage/", Order = 0)]
        public LogoutRequestBody Body;
    }

    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public partial class LogoutRequestBody {
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public string user;
        [DataMember(EmitDefaultValue = false, Order = 1)]
        public string userMd5;
    }

    [MessageContract(IsWrapped = false)]
    public partial class LogoutResponse {
        [MessageBodyMember(Name = "LogoutResponse", Namespace = "http://signage-config.example/signage/", Order = 0)]
        public LogoutResponseBody Body;
    }

    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public partial class LogoutResponseBody {
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public bool LogoutResult;
    }

    [MessageContract(IsWrapped = false)]
    public partial class ChangeLoginDetailsRequest {
        [MessageBodyMember(Name = "ChangeLoginDetails", Namespace = "http://signage-config.example/signage/", Order = 0)]
        public ChangeLoginDetailsRequestBody Body;
    }

    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public partial class ChangeLoginDetailsRequestBody {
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
    public partial class ChangeLoginDetailsResponse {
        [MessageBodyMember(Name = "ChangeLoginDetailsResponse", Namespace = "http://signage-config.example/signage/", Order = 0)]
        public ChangeLoginDetailsResponseBody Body;
    }

    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public partial class ChangeLoginDetailsResponseBody {
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public bool ChangeLoginDetailsResult;
    }

    [MessageContract(IsWrapped = false)]
    public partial class ExecuteRequest {
        [MessageBodyMember(Name = "Execute", Namespace = "http://signage-config.example/signage/", Order = 0)]
        public ExecuteRequestBody Body;
    }

    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public partial class ExecuteRequestBody {
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public string user;
        [DataMember(EmitDefaultValue = false, Order = 1)]
        public string moduleName;
        [DataMember(EmitDefaultValue = false, Order = 2)]
        public string methodName;
        [DataMember(EmitDefaultValue = false, Order = 3)]
        public string param;
        [DataMember(EmitDefaultValue = false, Order = 4)]
        public string tag;
    }

    [MessageContract(IsWrapped = false)]
    public partial class ExecuteResponse {
        [MessageBodyMember(Name = "ExecuteResponse", Namespace = "http://signage-config.example/signage/", Order = 0)]
        public ExecuteResponseBody Body;
    }

    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public partial class ExecuteResponseBody {
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public RemoteExecuteResult ExecuteResult;
    }

    [MessageContract(IsWrapped = false)]
    public partial class GetConfigRequest {
        [MessageBodyMember(Name = "GetConfig", Namespace = "http://signage-config.example/signage/", Order = 0)]
        public GetConfigRequestBody Body;
    }

    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public partial class GetConfigRequestBody {
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public string user;
        [DataMember(EmitDefaultValue = false, Order = 1)]
        public ConfigModuleRequestParameters[] request;
    }

    [MessageContract(IsWrapped = false)]
    public partial class GetConfigResponse {
        [MessageBodyMember(Name = "GetConfigResponse", Namespace = "http://signage-config.example/signage/", Order = 0)]
        public GetConfigResponseBody Body;
    }

    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public partial class GetConfigResponseBody {
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public WebServiceConfigModuleParameters[] GetConfigResult;
    }

    [MessageContract(IsWrapped = false)]
    public partial class GetMenuRequest {
        [MessageBodyMember(Name = "GetMenu", Namespace = "http://signage-config.example/signage/", Order = 0)]
        public GetMenuRequestBody Body;
    }

    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public partial class GetMenuRequestBody {
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public string user;
    }

    [MessageContract(IsWrapped = false)]
    public partial class GetMenuResponse {
        [MessageBodyMember(Name = "GetMenuResponse", Namespace = "http://signage-config.example/signage/", Order = 0)]
        public GetMenuResponseBody Body;
    }

    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public partial class GetMenuResponseBody {
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public MenuEntry[] GetMenuResult;
    }

    [MessageContract(IsWrapped = false)]
    public partial class SetConfigRequest {
        [MessageBodyMember(Name = "SetConfig", Namespace = "http://signage-config.example/signage/", Order = 0)]
        public SetConfigRequestBody Body;
    }

    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public partial class SetConfigRequestBody {
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public string user;
        [DataMember(EmitDefaultValue = false, Order = 1)]
        public WebServiceConfigModuleParameters[] request;
    }

    [MessageContract(IsWrapped = false)]
    public partial class SetConfigResponse {
        [MessageBodyMember(Name = "SetConfigResponse", Namespace = "http://signage-config.example/signage/", Order = 0)]
        public SetConfigResponseBody Body;
    }

    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public partial class SetConfigResponseBody {
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public WebServiceConfigModuleParameters[] SetConfigResult;
    }

    [MessageContract(IsWrapped = false)]
    public partial class LogRequest {
        [MessageBodyMember(Name = "Log", Namespace = "http://signage-config.example/signage/", Order = 0)]
        public LogRequestBody Body;
    }

    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public partial class LogRequestBody {
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public string type;
        [DataMember(EmitDefaultValue = false, Order = 1)]
        public string action;
        [DataMember(EmitDefaultValue = false, Order = 2)]
        public string source;
    }

    [MessageContract(IsWrapped = false)]
    public partial class LogResponse {
        [MessageBodyMember(Name = "LogResponse", Namespace = "http://signage-config.example/signage/", Order = 0)]
        public LogResponseBody Body;
    }

    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public partial class LogResponseBody {
    }

    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public partial class RemoteExecuteResult {
        [DataMember(Order = 0)] public string ModuleName;
        [DataMember(Order = 1)] public string Tag;
        [DataMember(Order = 2)] public string MethodName;
        [DataMember(Order = 3)] public string Result;
        [DataMember(Order = 4)] public byte[] DataStreamWeb;
    }

    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public partial class ConfigModuleRequestParameters {
        [DataMember(Order = 0)] public string ModuleName;
        [DataMember(Order = 1)] public string Tag;
        [DataMember(Order = 2)] public string[] Params;
    }

    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public partial class WebServiceConfigModuleParameters {
        [DataMember(Order = 0)] public string ModuleName;
        [DataMember(Order = 1)] public string Tag;
        [DataMember(Order = 2)] public WebServiceConfigModuleParamValue[] ParamValues;
    }

    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public partial class WebServiceConfigModuleParamValue {
        [DataMember(Order = 0)] public string Name;
        [DataMember(Order = 1)] public string Value;
    }

    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public partial class MenuEntry {
        [DataMember(Order = 0)] public string TargetName;
        [DataMember(Order = 1)] public string Content;
        [DataMember(Order = 2)] public string FriendlyUri;
        [DataMember(Order = 3)] public string UriMap;
        [DataMember(Order = 4)] public bool AuthRequired;
        [DataMember(Order = 5)] public bool Visible;
        [DataMember(Order = 6)] public string CustomData;
        [DataMember(Order = 7)] public string SmallIconUri;
        [DataMember(Order = 8)] public string LargeIconUri;
        [DataMember(Order = 9)] public string PageTitle;
    }

    public partial class WebConfigServiceSoapClient : ClientBase<WebConfigServiceSoap>, WebConfigServiceSoap {
        public WebConfigServiceSoapClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress) {
        }

        public LoginResponse Login(LoginRequest request) { return Channel.Login(request); }
        public LogoutResponse Logout(LogoutRequest request) { return Channel.Logout(request); }
        public ChangeLoginDetailsResponse ChangeLoginDetails(ChangeLoginDetailsRequest request) { return Channel.ChangeLoginDetails(request); }
        public ExecuteResponse Execute(ExecuteRequest request) { return Channel.Execute(request); }
        public GetConfigResponse GetConfig(GetConfigRequest request) { return Channel.GetConfig(request); }
        public GetMenuResponse GetMenu(GetMenuRequest request) { return Channel.GetMenu(request); }
        public SetConfigResponse SetConfig(SetConfigRequest request) { return Channel.SetConfig(request); }
        public LogResponse Log(LogRequest request) { return Channel.Log(request); }
        public bool TestWebConnection() { return Channel.TestWebConnection(); }
        public bool TestWinConnection() { return Channel.TestWinConnection(); }
    }
}
