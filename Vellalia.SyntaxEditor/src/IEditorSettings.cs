/*
 * Holds editor-wide settings. OpenCommand builds its dialog from FileExtensionFilters and
 * DefaultFileExtension, and the settings command calls Initialize after its dialog closes.
 */
namespace Vellalia.SyntaxEditor
{
    public interface IEditorSettings
    {
        #region Public Properties

        bool ShowLineNumbers { get; set; }

        string DefaultFileExtension { get; set; }
        
        FileExtensionFilterCollection FileExtensionFilters { get; }

        bool ShowLineNumbersOnGutter { get; set; }

        string FileExtension { get; set; }

        #endregion Public Properties

        #region Public Methods

        void Initialize();

        #endregion Public Methods
    }
}
