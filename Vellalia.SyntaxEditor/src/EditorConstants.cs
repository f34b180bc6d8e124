/*
 * Defines the carriage-return plus line-feed sequence used as the editor's line break.
 */
namespace Vellalia.SyntaxEditor
{
    public class EditorConstants
    {
       public const string NewLine = "\r\n";
    }
}
