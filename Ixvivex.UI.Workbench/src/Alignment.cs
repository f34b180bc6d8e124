/*
 * The four edges a part can be aligned to: left, right, top, bottom.
 */
namespace Ixvivex.UI.Workbench
{
    public enum Alignment
    {
        Left,
        Right,
        Top,
        Bottom
    }
}
