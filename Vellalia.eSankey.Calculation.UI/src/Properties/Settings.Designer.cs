namespace Vellalia.eSankey.Calculation.UI.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "14.0.0.0")]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AutomaticFeedbackForProcessOperations {
            get {
                return ((bool)(this["AutomaticFeedbackForProcessOperations"]));
            }
            set {
                this["AutomaticFeedbackForProcessOperations"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ResetAutomaticFeedbackForProcessOperationsOnApplicationStart {
            get {
                return ((bool)(this["ResetAutomaticFeedbackForProcessOperationsOnApplicationStart"]));
            }
            set {
                this["ResetAutomaticFeedbackForProcessOperationsOnApplicationStart"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int NumberOfProcessOperationDialogsClosedWithOk {
            get {
                return ((int)(this["NumberOfProcessOperationDialogsClosedWithOk"]));
            }
            set {
                this["NumberOfProcessOperationDialogsClosedWithOk"] = value;
            }
        }
    }
}
