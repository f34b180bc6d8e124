namespace Ixvivex.UI.PropertyEditor.Internal
{
    /// <summary>
    /// This class defines constant values used in the namespace for several purpose (such as
    /// localized string)
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Constant values inside this class are supposed to be used as keys to retrieve specific
        /// localized strings in the Ixvivex.UI.PropertyEditor resource bundle
        /// </summary>
        public static class I18N
        {
            /// <summary> No object selected resource key </summary>
            public const string NoObjectSelected = "propertyGrid.noObjectSelected";
            /// <summary> Basic Display Mode selected resource key </summary>
            public const string BasicTab = "propertyGrid.tab.basic";
            /// <summary> Advanced Display Mode selected resource key </summary>
            public const string AdvancedTab = "propertyGrid.tab.advanced";
        }
    }
}
