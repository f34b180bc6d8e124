/*
 * Supplies the extension and filter for the save dialogs of SaveCommand and SaveAsCommand.
 */
namespace Vellalia.SyntaxEditor
{
    public interface ISyntaxEditorFileExtensionSettings
    {
        string FileExtension { get; set; }

        FileExtensionFilterCollection Filter { get; set; }
    }
}
