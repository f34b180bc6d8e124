using System.Configuration;

namespace Vellalia.Drawing.Properties
{
    /// <summary>
    /// User settings of the color dialogs.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings m_DefaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default => m_DefaultInstance;

        /// <summary>
        /// Last state of the "add to favorites" check box of the color selection dialog.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool LastCheckStatus_Add2Favorite
        {
            get { return (bool)this["LastCheckStatus_Add2Favorite"]; }
            set { this["LastCheckStatus_Add2Favorite"] = value; }
        }
    }
}
