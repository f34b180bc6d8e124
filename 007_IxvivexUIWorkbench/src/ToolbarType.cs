namespace Ixvivex.UI.Workbench
{
    /// <summary>
    /// There are various types of toolbars supported. This
    /// enum is used to define the supported toolbars of a
    /// platform.
    /// </summary>
    public enum ToolbarType
    {
        /// <summary>
        /// Main menu bar.
        /// </summary>
        Menu,

        /// <summary>
        /// Toolbars that are typically placed below the main
        /// menu bar.
        /// </summary>
        Toolbar,

        /// <summary>
        /// A context menu toolbar.
        /// </summary>
        Context
    }
}
