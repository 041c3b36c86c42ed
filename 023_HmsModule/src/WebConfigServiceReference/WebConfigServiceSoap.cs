namespace HmsModule.WebConfigServiceReference {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.callabex.com/nordavo/", ConfigurationName="WebConfigServiceReference.WebConfigServiceSoap")]
    public interface WebConfigServiceSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.callabex.com/nordavo/Login", ReplyAction="*")]
        LoginResponse Login(LoginRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.callabex.com/nordavo/Logout", ReplyAction="*")]
        LogoutResponse Logout(LogoutRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.callabex.com/nordavo/ChangeLoginDetails", ReplyAction="*")]
        ChangeLoginDetailsResponse ChangeLoginDetails(ChangeLoginDetailsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.callabex.com/nordavo/Execute", ReplyAction="*")]
        ExecuteResponse Execute(ExecuteRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.callabex.com/nordavo/GetConfig", ReplyAction="*")]
        GetConfigResponse GetConfig(GetConfigRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.callabex.com/nordavo/GetMenu", ReplyAction="*")]
        GetMenuResponse GetMenu(GetMenuRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.callabex.com/nordavo/SetConfig", ReplyAction="*")]
        SetConfigResponse SetConfig(SetConfigRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.callabex.com/nordavo/Log", ReplyAction="*")]
        LogResponse Log(LogRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.callabex.com/nordavo/TestWebConnection", ReplyAction="*")]
        bool TestWebConnection();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.callabex.com/nordavo/TestWinConnection", ReplyAction="*")]
        bool TestWinConnection();
    }
}
