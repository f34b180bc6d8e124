/*
 * Context menu description that adds the target menu id, label text and sort position.
 */
namespace Vellalia.eSankey.Plugin.Contract.UserInterface.GraphicalComponents
{
    public interface IContextMenuDescription : IUserInterfaceDescription
    {
        string ContextMenuId { get; }

        string Text { get; }

        int OrderIndex { get; }
    }
}
