/*
 * Loads a file into the editor after first offering to save unsaved changes. It then asks for a
 * file with an OpenFileDialog whose filter and default extension come from the editor's own
 * settings.
 */
using Ixvivex.Core.Runtime.UndoRedo;
using System.Windows.Forms;

namespace Vellalia.SyntaxEditor.Commands
{
    public class OpenCommand : ProvideSavingCommand
    {
        #region Private Fields

        private readonly ISyntaxEditorFileExtensionSettings m_FileExtensionSettings;

        #endregion Private Fields

        #region Public Constructors

        public OpenCommand(ISyntaxEditor syntaxEditor, ISyntaxEditorFileExtensionSettings fileExtensionSettings)
            : base(syntaxEditor, fileExtensionSettings)
        {
            m_FileExtensionSettings = fileExtensionSettings;
        }

        #endregion Public Constructors

        #region Protected Methods

        /// <summary>
        /// The save prompt works as in NewCommand: No continues, Yes continues only if saving
        /// succeeds, and any other answer stops before the file dialog.
        /// </summary>
        protected override bool DoExecute()
        {
            if (Editor.IsContentModified)
            {
                switch (WishToSave())
                {
                    case SaveDialogResult.No:
                        break;
                    case SaveDialogResult.Yes:
                        if (!SaveChanges())
                        {
                            return false;
                        }
                        break;
                    case SaveDialogResult.Cancel:
                        return false;
                    default:
                        return false;
                }
            }

            string fileName;
            // Only Cancel stops here; any other dialog result goes on to load the chosen name.
            if (ShowOpenDialog(out fileName) == DialogResult.Cancel)
            {
                return false;
            }

            return Execute(fileName);
        }

        #endregion Protected Methods

        #region Public Properties

        public override bool Enabled
        {
            get { return true; }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Returns the result of Editor.LoadFile; calling it directly loads a known path without
        /// any prompts.
        /// </summary>
        public bool Execute(string fileName)
        {
            return Enabled && Editor.LoadFile(fileName);
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Returns the dialog result and sets the selected FileName as out, even when the dialog
        /// was cancelled.
        /// </summary>
        private DialogResult ShowOpenDialog(out string fileName)
        {
            var openFileDialog = new OpenFileDialog { Filter = Editor.EditorSettings.FileExtensionFilters.ToString() };
            openFileDialog.DefaultExt = Editor.EditorSettings.DefaultFileExtension;

            DialogResult dialogResult = openFileDialog.ShowDialog();
            fileName = openFileDialog.FileName;
            return dialogResult;
        }

        #endregion Private Methods
    }
}
