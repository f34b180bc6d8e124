/*
 * Two kinds of line count change: a line added or a line removed.
 */
namespace Vellalia.SyntaxEditor
{
    public enum LinesCountChangedType
    {
        NewLine,
        RemovedLine
    }
}
