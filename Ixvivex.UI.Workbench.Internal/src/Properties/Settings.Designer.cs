namespace Ixvivex.UI.Workbench.Internal.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    [global::Ixvivex.Core.Runtime.Preference.PreferenceDescriptionProviderAttribute(typeof(IWorkbenchConfiguration))]
    [global::Ixvivex.Core.Runtime.Preference.PreferenceStore("ixvivex.ui.workbench.configuration", "ixvivex.ui.workbench.internal", typeof(Settings))]
    [global::System.Configuration.SettingsProvider("Ixvivex.Core.Runtime.Internal.Preference.PreferenceSettingsProvider, Ixvivex.Core.R" +
        "untime.Internal")]
    public sealed class Settings : global::System.Configuration.ApplicationSettingsBase, IWorkbenchConfiguration {
        private static bool m_Initialized;

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        static Settings() {
            Initialize();
        }
        
        static private void Initialize() {
            if (m_Initialized) {
                return;
            }
            
            if (string.IsNullOrEmpty(Default.StartupPerspective)) {
                Default.StartupPerspective = "ixvivex.ui.workbench.startPerspective";
            }

            Ixvivex.Core.Utilities.Utils.ReadAppSettings("StartupPerspective", Default, Default.StartupPerspective);
            Ixvivex.Core.Utilities.Utils.ReadAppSettings("PageLayoutProvider", Default, "ixvivex.ui.workbench.dockPanelSuiteIntegration.dockPanelLayoutProvider");
            Ixvivex.Core.Utilities.Utils.ReadAppSettings("ToolbarProvider", Default, "ixvivex.ui.workbench.weifenLuoIntegration.dockToolStripFactory");
            Ixvivex.Core.Utilities.Utils.ReadAppSettings("HandleApplicationThreadException", Default, false);
            Ixvivex.Core.Utilities.Utils.ReadAppSettings("UseStatusBar", Default, true);

            if (Default.TextFont == null) {
                Default.TextFont = System.Windows.Forms.SystemInformation.MenuFont;
            }

            m_Initialized = true;
        }
        
        string IWorkbenchConfiguration.StartupPerspective {
            get {
                return Default.StartupPerspective;
            }
            set {
                Default.StartupPerspective = value;
            }
        }
        
        global::System.Drawing.Font IWorkbenchConfiguration.TextFont {
            get {
                return Default.TextFont;
            }
            set {
                Default.TextFont = value;
            }
        }

        global::System.Windows.Forms.FormStartPosition IWorkbenchConfiguration.WindowStartPosition {
            get {
                return Default.WindowStartPosition;
            }
            set {
                Default.WindowStartPosition = value;
            }
        }
        
        global::System.Windows.Forms.FormWindowState IWorkbenchConfiguration.WindowState { 
            get {
                return Default.WindowState;
            }
            set {
                Default.WindowState = value;
            }
        }

        global::System.Drawing.Size IWorkbenchConfiguration.WindowSize {
            get {
                return Default.WindowSize;
            }
            set {
                Default.WindowSize = value;
            }
        }
        
        global::System.Drawing.Point IWorkbenchConfiguration.WindowPosition { 
            get {
                return Default.WindowPosition;
            }
            set {
                Default.WindowPosition = value;
            }
        }
        
        string IWorkbenchConfiguration.PageLayoutProviderId {
            get {
                return Default.PageLayoutProvider;
            }
            set {
                Default.PageLayoutProvider = value;
            }
        }

        string IWorkbenchConfiguration.ToolbarProviderId {
            get {
                return Default.ToolbarProvider;
            }
            set {
                Default.ToolbarProvider = value;
            }
        }
        
        Ixvivex.Core.Runtime.Filters.StringFilterSet IWorkbenchConfiguration.PreferencePagesFilter {
            get {
                if (Default.PreferencePagesFilter == null) {
                    Default["PreferencePagesFilter"] = new Ixvivex.Core.Runtime.Filters.StringFilterSet();
                }
                return Default.PreferencePagesFilter;
            }
        }

        string IWorkbenchConfiguration.PreferencesNavigatorConfigurationId {
            get {
                return Default.PreferencesNavigatorConfigurationId;
            }
            set {
                Default.PreferencesNavigatorConfigurationId = value;
            }
        }

        string IWorkbenchConfiguration.PreferencesUserEditMode {
            get {
                return Default.PreferencesUserEditMode.ToString();
            }
            set {
                Default.PreferencesUserEditMode = (Ixvivex.UI.PropertyEditor.UserEditMode)System.Enum.Parse(typeof(Ixvivex.UI.PropertyEditor.UserEditMode), value, true);
            }
        }

        bool IWorkbenchConfiguration.ShowStatusBar {
            get {
                return Default.UseStatusBar;
            }
            set {
                Default.UseStatusBar = value;
            }
        }

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool HandleApplicationThreadException {
            get {
                return ((bool)(this["HandleApplicationThreadException"]));
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UseStatusBar {
            get {
                return ((bool)(this["UseStatusBar"]));
            }
            set {
                this["UseStatusBar"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PageLayoutProvider {
            get {
                return ((string)(this["PageLayoutProvider"]));
            }
            set {
                this["PageLayoutProvider"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ixvivex.ui.workbench.startPerspective")]
        public string StartupPerspective {
            get {
                return ((string)(this["StartupPerspective"]));
            }
            set {
                this["StartupPerspective"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Maximized")]
        public global::System.Windows.Forms.FormWindowState WindowState {
            get {
                return ((global::System.Windows.Forms.FormWindowState)(this["WindowState"]));
            }
            set {
                this["WindowState"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Manual")]
        public global::System.Windows.Forms.FormStartPosition WindowStartPosition {
            get {
                return ((global::System.Windows.Forms.FormStartPosition)(this["WindowStartPosition"]));
            }
            set {
                this["WindowStartPosition"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("32, 32")]
        public global::System.Drawing.Point WindowPosition {
            get {
                return ((global::System.Drawing.Point)(this["WindowPosition"]));
            }
            set {
                this["WindowPosition"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("992, 736")]
        public global::System.Drawing.Size WindowSize {
            get {
                return ((global::System.Drawing.Size)(this["WindowSize"]));
            }
            set {
                this["WindowSize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ToolbarProvider {
            get {
                return ((string)(this["ToolbarProvider"]));
            }
            set {
                this["ToolbarProvider"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Drawing.Font TextFont {
            get {
                return ((global::System.Drawing.Font)(this["TextFont"]));
            }
            set {
                this["TextFont"] = value;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::Ixvivex.Core.Runtime.Filters.StringFilterSet PreferencePagesFilter {
            get {
                return ((global::Ixvivex.Core.Runtime.Filters.StringFilterSet)(this["PreferencePagesFilter"]));
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PreferencesNavigatorConfigurationId {
            get {
                return ((string)(this["PreferencesNavigatorConfigurationId"]));
            }
            set {
                this["PreferencesNavigatorConfigurationId"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Advanced")]
        public global::Ixvivex.UI.PropertyEditor.UserEditMode PreferencesUserEditMode {
            get {
                return ((global::Ixvivex.UI.PropertyEditor.UserEditMode)(this["PreferencesUserEditMode"]));
            }
            set {
                this["PreferencesUserEditMode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string WorkbenchHasBeenStartedBefore {
            get {
                return ((string)(this["WorkbenchHasBeenStartedBefore"]));
            }
            set {
                this["WorkbenchHasBeenStartedBefore"] = value;
            }
        }
    }
}
