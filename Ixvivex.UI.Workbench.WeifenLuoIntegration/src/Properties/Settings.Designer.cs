using System.Runtime.CompilerServices;
using System.Configuration;
using System.Diagnostics;
using System.CodeDom.Compiler;
using Ixvivex.Core.Utilities;

namespace Ixvivex.UI.Workbench.WeifenLuoIntegration.Properties
{
	[CompilerGenerated]
	[GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
	[SettingsProvider("Ixvivex.Core.Runtime.Internal.Preference.PreferenceSettingsProvider, Ixvivex.Core.Runtime.Internal")]
    [global::Ixvivex.Core.Runtime.Preference.PreferenceStoreAttribute("ixvivex.ui.workbench.dockPanelSuiteIntegration.preferenceStore.dockPanel", 
    "ixvivex.ui.workbench.weifenLuoIntegration", 
    typeof(global::Ixvivex.UI.Workbench.WeifenLuoIntegration.Properties.Settings))]

	internal sealed class Settings : ApplicationSettingsBase
	{
		private static Settings defaultInstance;

		static Settings()
		{
			Settings.defaultInstance = (Settings)SettingsBase.Synchronized(new Settings());
            Utils.ReadAppSettings("ShowPageContentOnResize",  Settings.Default, true);
            Utils.ReadAppSettings("EnableDocking", Settings.Default, true);
            Utils.ReadAppSettings("EnableNestedDocking", Settings.Default, true);
		}

		public static Settings Default
		{
			get
			{
				return Settings.defaultInstance;
			}
		}

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("True")]
        public bool ShowPageContentOnResize
        {
            get
            {
                return (bool)this["ShowPageContentOnResize"];
            }
            set
            {
                this["ShowPageContentOnResize"] = value;
            }
		}

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("True")]
        public bool EnableDocking
        {
            get
            {
                return (bool)this["EnableDocking"];
            }
            set
            {
                this["EnableDocking"] = value;
            }
        }
 
        [DefaultSettingValue("True")]
        [DebuggerNonUserCode]
        [UserScopedSetting]
        public bool EnableNestedDocking
        {
            get
            {
                return (bool)this["EnableNestedDocking"];
            }
            set
            {
                this["EnableNestedDocking"] = value;
            }
        }           
 	
	}
}
