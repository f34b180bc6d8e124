/*
 * The value a FindReplaceCommand is built with and hands on to FindAndReplaceDialog.
 */
namespace Vellalia.SyntaxEditor.Dialogs
{
    public enum FindReplace
    {
        Find,
        Replace
    }
}
