namespace HealthMonitoringService.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public bool LoggingEnabled {
            get {
                return ((bool)(this["LoggingEnabled"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("C:\\Data\\HealthMonitoringService\\Monitor.xml")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string MonitorConfigFile {
            get {
                return ((string)(this["MonitorConfigFile"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("C:\\CALLABEX.VersionInfo.xml")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string ImageVersionFile {
            get {
                return ((string)(this["ImageVersionFile"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("C:\\Data\\HealthMonitoringService\\AvailableSensors.xml")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string AvailableSensorsFile {
            get {
                return ((string)(this["AvailableSensorsFile"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("C:\\Data\\HealthMonitoringService\\Asset.xml")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string AssetFile {
            get {
                return ((string)(this["AssetFile"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("C:\\Data\\HealthMonitoringService\\RmsConfig.xml")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string RmsConfigFile {
            get {
                return ((string)(this["RmsConfigFile"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("setpublicvariable.html?")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string PublicVarURL {
            get {
                return ((string)(this["PublicVarURL"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("publicvariables.xml")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string PublicVarXML {
            get {
                return ((string)(this["PublicVarXML"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public int PublicVarCheckIntervalMins {
            get {
                return ((int)(this["PublicVarCheckIntervalMins"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("C:\\Data\\")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string DataDirectory {
            get {
                return ((string)(this["DataDirectory"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("_ModalLayout.itm")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string LayoutFileMask {
            get {
                return ((string)(this["LayoutFileMask"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("alert.html?")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string AlertURL {
            get {
                return ((string)(this["AlertURL"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("900")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public int AlertTimeoutSecs {
            get {
                return ((int)(this["AlertTimeoutSecs"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("C:\\Data\\HealthMonitoringService\\")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string AlertFolder {
            get {
                return ((string)(this["AlertFolder"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:25050/")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string PlayerUrl {
            get {
                return ((string)(this["PlayerUrl"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("25004")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string HttpPort {
            get {
                return ((string)(this["HttpPort"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:25002/")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string DeviceDriverHttp {
            get {
                return ((string)(this["DeviceDriverHttp"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string RegistrationDelayMin {
            get {
                return ((string)(this["RegistrationDelayMin"]));
            }
        }
    }
}
