// Client of the web console's SOAP service (041's WebConfigService.asmx): the message contracts and data types of its
// Login, Execute and GetConfig operations that WebConfig uses, as a service reference generates them.
namespace HmsModule.WebConfigServiceReference {
    using System.Runtime.Serialization;
    using System.ServiceModel;


    [MessageContract(IsWrapped = false)]
    public partial class LoginRequest {
        /// <summary>
        /// The message is unwrapped: the body element itself is named Login, so this object's
        /// fields become its children.
        /// </summary>
        [MessageBodyMember(Name = "Login", Namespace = "http://signage-config.example/signage/", Order = 0)]
        public LoginRequestBody Body;
    }

    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public partial class LoginRequestBody {
        /// <summary>
        /// With EmitDefaultValue false, a null field is left out of the message rather than sent
        /// empty; Order fixes the sequence as user, userMd5, passwordMd5.
        /// </summary>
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
        /// <summary>
        /// When the element is absent from the reply, this field keeps its default and reads false.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public bool LoginResult;
    }

    [MessageContract(IsWrapped = false)]
    public partial class ExecuteRequest {
    }

    [MessageContract(IsWrapped = false)]
    public partial class ExecuteResponse {
        [MessageBodyMember(Name = "ExecuteResponse", Namespace = "http://signage-config.example/signage/", Order = 0)]
        public ExecuteResponseBody Body;
    }

    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public partial class ExecuteResponseBody {
        /// <summary>
        /// ExecuteResult carries the remote call's outcome; a null result is omitted from the
        /// message.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public RemoteExecuteResult ExecuteResult;
    }

    [DataContract(Namespace = "http://signage-config.example/signage/")]
    public partial class RemoteExecuteResult {
        /// <summary>
        /// Result is read as a string element; its Order of 3 fixes where it is expected among the
        /// type's data members.
        /// </summary>
        [DataMember(Order = 3)] public string Result;
    }

    [MessageContract(IsWrapped = false)]
    public partial class GetConfigRequest {
    }

    [MessageContract(IsWrapped = false)]
    public partial class GetConfigResponse {
    }

    public partial class WebConfigServiceSoapClient : ClientBase<WebConfigServiceSoap>, WebConfigServiceSoap {
        /// <summary>
        /// The caller supplies the binding and the endpoint, so no configuration file section is
        /// needed.
        /// </summary>
        public WebConfigServiceSoapClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress) {
        }

        /// <summary>
        /// Each operation forwards to the channel that ClientBase opens, so faults and
        /// communication errors reach the caller as exceptions.
        /// </summary>
        public LoginResponse Login(LoginRequest request) { return Channel.Login(request); }
        public ExecuteResponse Execute(ExecuteRequest request) { return Channel.Execute(request); }
        public GetConfigResponse GetConfig(GetConfigRequest request) { return Channel.GetConfig(request); }
    }
}
