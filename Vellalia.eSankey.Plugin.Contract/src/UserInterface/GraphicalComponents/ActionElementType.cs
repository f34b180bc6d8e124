/*
 * Kinds of action element; with no explicit values they are numbered 0 to 8 in declaration order,
 * so inserting a member shifts the later ones.
 */
namespace Vellalia.eSankey.Plugin.Contract.UserInterface.GraphicalComponents
{
    public enum ActionElementType
    {
        Menu,
        DynamicMenu,
        MenuSeparator,
        ContextMenu,
        DynamicContextMenu,
        ContextMenuSeparator,
        DoubleClick,
        ToolbarButton,
        ToolbarSeparator
    }
}
