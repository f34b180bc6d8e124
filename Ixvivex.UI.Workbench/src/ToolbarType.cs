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
        Context,

        /// <summary>
        /// No toolbar type assigned, e.g. items created for a context menu.
        /// </summary>
        UnAssigned,

        /// <summary>
        /// A floating toolbar.
        /// </summary>
        Floating,

        /// <summary>
        /// A toolbar holding several bars.
        /// </summary>
        MultiBar,

        /// <summary>Other name of <see cref="Menu"/>.</summary>
        Menubar = Menu,

        /// <summary>Other name of <see cref="Toolbar"/>.</summary>
        Fixed = Toolbar,

        /// <summary>Other name of <see cref="Context"/>.</summary>
        ContextMenu = Context,

        /// <summary>Other name of <see cref="UnAssigned"/>.</summary>
        Undefined = UnAssigned,

        /// <summary>Other name of <see cref="UnAssigned"/>.</summary>
        Unspecified = UnAssigned
    }
}
