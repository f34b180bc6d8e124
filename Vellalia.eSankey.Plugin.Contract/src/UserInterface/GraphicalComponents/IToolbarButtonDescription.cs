namespace Vellalia.eSankey.Plugin.Contract.UserInterface.GraphicalComponents
{
    /// <summary>
    /// In the shown implementation the icon is never null, while the tooltip may be.
    /// </summary>
    public interface IToolbarButtonDescription : IUserInterfaceDescription
    {
        int OrderIndex { get; }

        string Tooltip { get; }

        /// <summary>
        ///     Binary data (byte array) for the icon to be displayed on the button.
        /// </summary>
        byte[] Icon { get; }
    }
}
