namespace HmsModule.WebConfigServiceReference {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://signage-config.example/signage/", ConfigurationName="WebConfigServiceReference.WebConfigServiceSoap")]
    public interface WebConfigServiceSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://signage-config.example/signage/Login", ReplyAction="*")]
        LoginResponse Login(LoginRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://signage-config.example/signage/Logout", ReplyAction="*")]
        LogoutResponse Logout(LogoutRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://signage-config.example/signage/ChangeLoginDetails", ReplyAction="*")]
        ChangeLoginDetailsResponse ChangeLoginDetails(ChangeLoginDetailsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://signage-config.example/signage/Execute", ReplyAction="*")]
        ExecuteResponse Execute(ExecuteRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://signage-config.example/signage/GetConfig", ReplyAction="*")]
        GetConfigResponse GetConfig(GetConfigRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://signage-config.example/signage/GetMenu", ReplyAction="*")]
        GetMenuResponse GetMenu(GetMenuRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://signage-config.example/signage/SetConfig", ReplyAction="*")]
        SetConfigResponse SetConfig(SetConfigRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://signage-config.example/signage/Log", ReplyAction="*")]
        LogResponse Log(LogRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://signage-config.example/signage/TestWebConnection", ReplyAction="*")]
        bool TestWebConnection();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://signage-config.example/signage/TestWinConnection", ReplyAction="*")]
        bool TestWinConnection();
    }
}
