namespace Vellalia.eSankey.Plugin.Contract.UserInterface.GraphicalComponents
{
    /// <summary>
    /// Only Text and OrderIndex are always supplied; the other members may be null in the shown
    /// implementation.
    /// </summary>
    public interface IMenuItemDescription : IUserInterfaceDescription
    {
        string Shortcut { get; }

        string Text { get; }

        int OrderIndex { get; }

        string MenuItemName { get; }

        string SubmenuItemName { get; }

        /// <summary>
        ///     Binary data (byte array) for the icon to be displayed before the menu text.
        /// </summary>
        byte[] Icon { get; }
    }
}
