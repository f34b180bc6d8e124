namespace Ixvivex.UI.PropertyEditor.Internal
{
    /// <summary>
    /// Xml preference store bundle details
    /// </summary>
    internal static class PropertyEditorBundle
    {
        /// <summary>
        /// Preference store identifier that is associated with this bundle.
        /// </summary>
        public const string PreferenceStoreId = "ixvivex.ui.propertyEditor.preferenceStore";
    }
}
