/*
 * The two split orientations, horizontal and vertical, that a part layout can use.
 */
namespace Ixvivex.UI.Workbench
{
    public enum Direction
    {
        Horizontal,
        Vertical
    }
}
