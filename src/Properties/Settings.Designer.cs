namespace GX_3R_Program_Loader.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("IrDA")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string COMM_PORT {
            get {
                return ((string)(this["COMM_PORT"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("115200")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public int COMM_BAUDRATE {
            get {
                return ((int)(this["COMM_BAUDRATE"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("VID_10C4&PID_EA60")]
        public string COMM_SEARCH__VIDPID {
            get {
                return ((string)(this["COMM_SEARCH__VIDPID"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("500")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public int COMM_IRDA_CYCLE_TIME {
            get {
                return ((int)(this["COMM_IRDA_CYCLE_TIME"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("GX-3R")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string MODEL_NAME {
            get {
                return ((string)(this["MODEL_NAME"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("FFF80000")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string TOP_ADDRESS {
            get {
                return ((string)(this["TOP_ADDRESS"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("FFFF7000")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string BREAK_ADDRESS {
            get {
                return ((string)(this["BREAK_ADDRESS"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00000000")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string TOP_ADDRESS_SUB {
            get {
                return ((string)(this["TOP_ADDRESS_SUB"]));
            }
        }
    }
}
