/*
 * Double-click contexts; the single member Node has the value 0.
 */
namespace Vellalia.eSankey.Plugin.Contract.UserInterface.GraphicalComponents
{
    public enum DoubleClickContext
    {
        Node
    }
}
