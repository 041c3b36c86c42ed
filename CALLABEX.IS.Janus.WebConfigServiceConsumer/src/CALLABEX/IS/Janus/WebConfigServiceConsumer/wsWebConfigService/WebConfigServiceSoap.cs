using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.Windows.Browser;
using System.Xml.Serialization;
using Unity;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.Services;

namespace CALLABEX.IS.Janus.WebConfigServiceConsumer.wsWebConfigService
{
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(ConfigurationName = "wsWebConfigService.WebConfigServiceSoap", Namespace = "http://signage-config.example/signage/")]
    public interface WebConfigServiceSoap
    {
        [OperationContractAttribute(AsyncPattern = true, Action = "http://signage-config.example/signage/Login", ReplyAction = "*")]
        IAsyncResult BeginLogin(LoginRequest request, AsyncCallback callback, object asyncState);

        LoginResponse EndLogin(IAsyncResult result);

        // CODEGEN: Generating message contract since the operation Logout is neither RPC nor document wrapped.
        [OperationContractAttribute(AsyncPattern = true, Action = "http://signage-config.example/signage/Logout", ReplyAction = "*")]
        IAsyncResult BeginLogout(LogoutRequest request, AsyncCallback callback, object asyncState);

        LogoutResponse EndLogout(IAsyncResult result);

        // CODEGEN: Generating message contract since the operation ChangeLoginDetails is neither RPC nor document wrapped.
        [OperationContractAttribute(AsyncPattern = true, Action = "http://signage-config.example/signage/ChangeLoginDetails", ReplyAction = "*")]
        IAsyncResult BeginChangeLoginDetails(ChangeLoginDetailsRequest request, AsyncCallback callback, object asyncState);

        ChangeLoginDetailsResponse EndChangeLoginDetails(IAsyncResult result);

        // CODEGEN: Generating message contract since the operation ExecuteUpload is neither RPC nor document wrapped.
        [OperationContractAttribute(AsyncPattern = true, Action = "http://signage-config.example/signage/ExecuteUpload", ReplyAction = "*")]
        [ServiceKnownTypeAttribute(typeof(wsWebConfigService.MenuEntry))]
        [ServiceKnownTypeAttribute(typeof(System.Collections.ObjectModel.ObservableCollection<wsWebConfigService.WebServiceConfigModuleParamValue>))]
        [ServiceKnownTypeAttribute(typeof(System.Collections.ObjectModel.ObservableCollection<wsWebConfigService.WebServiceConfigModuleParameters>))]
        [ServiceKnownTypeAttribute(typeof(System.Collections.ObjectModel.ObservableCollection<wsWebConfigService.MenuEntry>))]
        [ServiceKnownTypeAttribute(typeof(CALLABEX.IS.Janus.WebConfigServiceConsumer.wsWebConfigService.ConfigModuleRequestParameters))]        
        [ServiceKnownTypeAttribute(typeof(wsWebConfigService.RemoteExecuteResult))]
        [ServiceKnownTypeAttribute(typeof(wsWebConfigService.WebServiceConfigModuleParameters))]
        [ServiceKnownTypeAttribute(typeof(System.Collections.ObjectModel.ObservableCollection<wsWebConfigService.ConfigModuleRequestParameters>))]
        [ServiceKnownTypeAttribute(typeof(CALLABEX.IS.Janus.WebConfigServiceConsumer.wsWebConfigService.ConfigModuleParametersBase))]
        [ServiceKnownTypeAttribute(typeof(CALLABEX.IS.Janus.WebConfigServiceConsumer.wsWebConfigService.ArrayOfString))]
        [ServiceKnownTypeAttribute(typeof(CALLABEX.IS.Janus.WebConfigServiceConsumer.wsWebConfigService.WebServiceConfigModuleParamValue))]
        IAsyncResult BeginExecuteUpload(ExecuteUploadRequest request, AsyncCallback callback, object asyncState);

        ExecuteUploadResponse EndExecuteUpload(IAsyncResult result);

        // CODEGEN: Generating message contract since the operation Execute is neither RPC nor document wrapped.
        [OperationContractAttribute(AsyncPattern = true, Action = "http://signage-config.example/signage/Execute", ReplyAction = "*")]
        IAsyncResult BeginExecute(ExecuteRequest request, AsyncCallback callback, object asyncState);

        ExecuteResponse EndExecute(IAsyncResult result);

        // CODEGEN: Generating message contract since the operation GetConfig is neither RPC nor document wrapped.
        [OperationContractAttribute(AsyncPattern = true, Action = "http://signage-config.example/signage/GetConfig", ReplyAction = "*")]
        IAsyncResult BeginGetConfig(GetConfigRequest request, AsyncCallback callback, object asyncState);

        GetConfigResponse EndGetConfig(IAsyncResult result);

        // CODEGEN: Generating message contract since the operation GetMenu is neither RPC nor document wrapped.
        [OperationContractAttribute(AsyncPattern = true, Action = "http://signage-config.example/signage/GetMenu", ReplyAction = "*")]
        IAsyncResult BeginGetMenu(GetMenuRequest request, AsyncCallback callback, object asyncState);

        GetMenuResponse EndGetMenu(IAsyncResult result);

        // CODEGEN: Generating message contract since the operation SetConfig is neither RPC nor document wrapped.
        [OperationContractAttribute(AsyncPattern = true, Action = "http://signage-config.example/signage/SetConfig", ReplyAction = "*")]
        IAsyncResult BeginSetConfig(SetConfigRequest request, AsyncCallback callback, object asyncState);

        SetConfigResponse EndSetConfig(IAsyncResult result);

        [OperationContractAttribute(AsyncPattern = true, Action = "http://signage-config.example/signage/Log", ReplyAction = "*")]
        IAsyncResult BeginLog(LogRequest request, AsyncCallback callback, object asyncState);

        LogResponse EndLog(IAsyncResult result);

        [OperationContractAttribute(AsyncPattern = true, Action = "http://signage-config.example/signage/TestWebConnection", ReplyAction = "*")]
        IAsyncResult BeginTestWebConnection(AsyncCallback callback, object asyncState);

        bool EndTestWebConnection(IAsyncResult result);

        [OperationContractAttribute(AsyncPattern = true, Action = "http://signage-config.example/signage/TestWinConnection", ReplyAction = "*")]
        IAsyncResult BeginTestWinConnection(AsyncCallback callback, object asyncState);

        bool EndTestWinConnection(IAsyncResult result);
    }
}
