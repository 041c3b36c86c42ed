namespace HmsModule.WebConfigServiceReference {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://signage-config.example/signage/", ConfigurationName="WebConfigServiceReference.WebConfigServiceSoap")]
    public interface WebConfigServiceSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://signage-config.example/signage/Login", ReplyAction="*")]
        LoginResponse Login(LoginRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://signage-config.example/signage/Execute", ReplyAction="*")]
        ExecuteResponse Execute(ExecuteRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://signage-config.example/signage/GetConfig", ReplyAction="*")]
        GetConfigResponse GetConfig(GetConfigRequest request);
        
    }
}
