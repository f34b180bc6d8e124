/*
 * Context menu kinds, numbered 0 and 1 by declaration order.
 */
namespace Vellalia.eSankey.Plugin.Contract.UserInterface.GraphicalComponents
{
    public enum ContextMenuType
    {
        Node,
        NodeLabel
    }
}
