namespace Vellalia.Updater.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UseStagingServer {
            get {
                return ((bool)(this["UseStagingServer"]));
            }
        }
        
        /// <summary>
        /// Update server to ask instead of the built-in production or staging host, e.g.
        /// "http://127.0.0.1:8090"; empty means the built-in host.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string UpdateServerHost {
            get {
                return ((string)(this["UpdateServerHost"]));
            }
        }
        
        /// <summary>
        /// News service address to ask instead of the built-in one, e.g.
        /// "http://127.0.0.1:8090/newsservice/checknews.php"; empty means the built-in address.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string NewsServiceUri {
            get {
                return ((string)(this["NewsServiceUri"]));
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string InstId {
            get {
                return ((string)(this["InstId"]));
            }
            set {
                this["InstId"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::Vellalia.Updater.NewsVersion[] NewsVersions {
            get {
                return ((global::Vellalia.Updater.NewsVersion[])(this["NewsVersions"]));
            }
            set {
                this["NewsVersions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AutoCheckForAppUpdate {
            get {
                return ((bool)(this["AutoCheckForAppUpdate"]));
            }
            set {
                this["AutoCheckForAppUpdate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AutoCheckForNewsUpdate {
            get {
                return ((bool)(this["AutoCheckForNewsUpdate"]));
            }
            set {
                this["AutoCheckForNewsUpdate"] = value;
            }
        }
    }
}
