using System.ServiceModel;
using System.ServiceModel.Channels;

namespace WebConfigConsole.Web.WinConfigService
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(ConfigurationName="WinConfigService.IWinConfig")]
    public interface IWinConfig
    {
        [OperationContractAttribute(Action="http://tempuri.org/IWinConfig/GetConfig", ReplyAction="http://tempuri.org/IWinConfig/GetConfigResponse")]
        ConfigModuleParameters[] GetConfig(ConfigModuleRequestParameters[] request);
        
        [OperationContractAttribute(Action="http://tempuri.org/IWinConfig/SetConfig", ReplyAction="http://tempuri.org/IWinConfig/SetConfigResponse")]
        ConfigModuleParameters[] SetConfig(ConfigModuleParameters[] request);
        
        [OperationContractAttribute(Action="http://tempuri.org/IWinConfig/Execute", ReplyAction="http://tempuri.org/IWinConfig/ExecuteResponse")]
        RemoteExecuteResult Execute(string moduleName, string methodName, string param, string tag);
       
        [OperationContractAttribute(Action="http://tempuri.org/IWinConfig/ExecuteUpload", ReplyAction="http://tempuri.org/IWinConfig/ExecuteUploadResponse")]
        [ServiceKnownTypeAttribute(typeof(ConfigModuleParameters[]))]
        [ServiceKnownTypeAttribute(typeof(System.ServiceModel.ExceptionDetail))]
        [ServiceKnownTypeAttribute(typeof(string[]))]
        [ServiceKnownTypeAttribute(typeof(System.Collections.Generic.Dictionary<string, string>))]
        [ServiceKnownTypeAttribute(typeof(RemoteExecuteResult))]
        [ServiceKnownTypeAttribute(typeof(ConfigModuleParameters))]
        [ServiceKnownTypeAttribute(typeof(ConfigModuleRequestParameters[]))]
        [ServiceKnownTypeAttribute(typeof(ConfigModuleRequestParameters))]
        [ServiceKnownTypeAttribute(typeof(ConfigModuleParametersBase))]
        RemoteExecuteResult ExecuteUpload(string moduleName, string methodName, object param, string tag);
        
        [OperationContractAttribute(Action="http://tempuri.org/IWinConfig/TestConnection", ReplyAction="http://tempuri.org/IWinConfig/TestConnectionResponse")]
        bool TestConnection();
        
        [OperationContractAttribute(Action="http://tempuri.org/IWinConfig/XmlDirectGetConfig", ReplyAction="http://tempuri.org/IWinConfig/XmlDirectGetConfigResponse")]
        string XmlDirectGetConfig(string xmlRequest);
        
        [OperationContractAttribute(Action="http://tempuri.org/IWinConfig/XmlDirectSetConfig", ReplyAction="http://tempuri.org/IWinConfig/XmlDirectSetConfigResponse")]
        string XmlDirectSetConfig(string xmlRequest);
        
        [OperationContractAttribute(Action="http://tempuri.org/IWinConfig/XmlDirectExecute", ReplyAction="http://tempuri.org/IWinConfig/XmlDirectExecuteResponse")]
        [FaultContractAttribute(typeof(System.ServiceModel.ExceptionDetail), Action="http://tempuri.org/IWinConfig/XmlDirectExecuteExceptionDetailFault", Name="ExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/System.ServiceModel")]
        string XmlDirectExecute(string xmlRequest);

        [OperationContractAttribute(Action="http://tempuri.org/IWinConfig/GetInstalledModules", ReplyAction="http://tempuri.org/IWinConfig/GetInstalledModulesResponse")]
        string[] GetInstalledModules();
    }
}
