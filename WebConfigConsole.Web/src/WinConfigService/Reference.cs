namespace WebConfigConsole.Web.WinConfigService {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ConfigModuleParametersBase", Namespace="http://schemas.datacontract.org/2004/07/CALLABEX.IS.Janus.WinConfigService")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(WebConfigConsole.Web.WinConfigService.RemoteExecuteResult))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(WebConfigConsole.Web.WinConfigService.ConfigModuleRequestParameters))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(WebConfigConsole.Web.WinConfigService.ConfigModuleParameters))]
    public partial class ConfigModuleParametersBase : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ModuleNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TagField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ModuleName {
            get {
                return this.ModuleNameField;
            }
            set {
                if ((object.ReferenceEquals(this.ModuleNameField, value) != true)) {
                    this.ModuleNameField = value;
                    this.RaisePropertyChanged("ModuleName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Tag {
            get {
                return this.TagField;
            }
            set {
                if ((object.ReferenceEquals(this.TagField, value) != true)) {
                    this.TagField = value;
                    this.RaisePropertyChanged("Tag");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ConfigModuleRequestParameters", Namespace="http://schemas.datacontract.org/2004/07/CALLABEX.IS.Janus.WinConfigService")]
    public partial class ConfigModuleRequestParameters : WebConfigConsole.Web.WinConfigService.ConfigModuleParametersBase {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string[] ParamsField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string[] Params {
            get {
                return this.ParamsField;
            }
            set {
                if ((object.ReferenceEquals(this.ParamsField, value) != true)) {
                    this.ParamsField = value;
                    this.RaisePropertyChanged("Params");
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ConfigModuleParameters", Namespace="http://schemas.datacontract.org/2004/07/CALLABEX.IS.Janus.WinConfigService")]
    public partial class ConfigModuleParameters : WebConfigConsole.Web.WinConfigService.ConfigModuleParametersBase {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.Dictionary<string, string> ParamValuesField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.Dictionary<string, string> ParamValues {
            get {
                return this.ParamValuesField;
            }
            set {
                if ((object.ReferenceEquals(this.ParamValuesField, value) != true)) {
                    this.ParamValuesField = value;
                    this.RaisePropertyChanged("ParamValues");
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="RemoteExecuteResult", Namespace="http://schemas.datacontract.org/2004/07/CALLABEX.IS.Janus.WinConfigService")]
    public partial class RemoteExecuteResult : WebConfigConsole.Web.WinConfigService.ConfigModuleParametersBase {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private byte[] DataStreamWinField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MethodNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ResultField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] DataStreamWin {
            get {
                return this.DataStreamWinField;
            }
            set {
                if ((object.ReferenceEquals(this.DataStreamWinField, value) != true)) {
                    this.DataStreamWinField = value;
                    this.RaisePropertyChanged("DataStreamWin");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MethodName {
            get {
                return this.MethodNameField;
            }
            set {
                if ((object.ReferenceEquals(this.MethodNameField, value) != true)) {
                    this.MethodNameField = value;
                    this.RaisePropertyChanged("MethodName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Result {
            get {
                return this.ResultField;
            }
            set {
                if ((object.ReferenceEquals(this.ResultField, value) != true)) {
                    this.ResultField = value;
                    this.RaisePropertyChanged("Result");
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class WinConfigClient : System.ServiceModel.ClientBase<WebConfigConsole.Web.WinConfigService.IWinConfig>, WebConfigConsole.Web.WinConfigService.IWinConfig {
        
        public WinConfigClient() {
        }
        
        public WinConfigClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public WinConfigClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WinConfigClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WinConfigClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public WebConfigConsole.Web.WinConfigService.ConfigModuleParameters[] GetConfig(WebConfigConsole.Web.WinConfigService.ConfigModuleRequestParameters[] request) {
            return base.Channel.GetConfig(request);
        }
        
        public WebConfigConsole.Web.WinConfigService.ConfigModuleParameters[] SetConfig(WebConfigConsole.Web.WinConfigService.ConfigModuleParameters[] request) {
            return base.Channel.SetConfig(request);
        }
        
        public WebConfigConsole.Web.WinConfigService.RemoteExecuteResult Execute(string moduleName, string methodName, string param, string tag) {
            return base.Channel.Execute(moduleName, methodName, param, tag);
        }
        
        public WebConfigConsole.Web.WinConfigService.RemoteExecuteResult ExecuteUpload(string moduleName, string methodName, object param, string tag) {
            return base.Channel.ExecuteUpload(moduleName, methodName, param, tag);
        }
        
        public bool TestConnection() {
            return base.Channel.TestConnection();
        }
        
        public string XmlDirectGetConfig(string xmlRequest) {
            return base.Channel.XmlDirectGetConfig(xmlRequest);
        }
        
        public string XmlDirectSetConfig(string xmlRequest) {
            return base.Channel.XmlDirectSetConfig(xmlRequest);
        }
        
        public string XmlDirectExecute(string xmlRequest) {
            return base.Channel.XmlDirectExecute(xmlRequest);
        }
        
        public string[] GetInstalledModules() {
            return base.Channel.GetInstalledModules();
        }
    }
}
