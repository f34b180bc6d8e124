/*
 * Saves modified content to the current file. It asks for a name with a SaveFileDialog only while
 * the editor has none. ProvideSavingCommand uses it to save before New or Open.
 */
using Ixvivex.Core.Runtime.UndoRedo;
using System.Windows.Forms;

namespace Vellalia.SyntaxEditor.Commands
{
    public class SaveCommand : SyntaxEditorCommandBase
    {
        #region Private Fields

        private ISyntaxEditorFileExtensionSettings m_FileExtensionSettings;

        #endregion Private Fields

        #region Public Constructors

        public SaveCommand(ISyntaxEditor syntaxEditor, ISyntaxEditorFileExtensionSettings fileExtensionSettings)
            : base(syntaxEditor)
        {
            m_FileExtensionSettings = fileExtensionSettings;
        }

        #endregion Public Constructors

        #region Protected Methods

        /// <summary>
        /// Gets the target name and then saves; returns false when no name was chosen.
        /// </summary>
        protected override bool DoExecute()
        {
            string fileName;
            if (!TryGetFileName2Save(out fileName))
            {
                return false;
            }

            return Execute(fileName);
        }

        #endregion Protected Methods

        #region Public Properties

        public override bool Enabled
        {
            // Enabled only while the content is modified.
            get { return Editor.IsContentModified; }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Returns false without saving when the content is unmodified; otherwise it returns the
        /// result of SaveFile.
        /// </summary>
        public bool Execute(string fileName)
        {
            if (Enabled)
            {
                if (!Editor.IsContentModified)
                {
                    return false;
                }

                return Editor.SaveFile(fileName);
            }

            return false;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Uses CurrentFileName when one is set. For a null or empty name the dialog must return
        /// OK, otherwise the result is false.
        /// </summary>
        private bool TryGetFileName2Save(out string fileName)
        {
            fileName = string.Empty;

            if (string.IsNullOrEmpty(Editor.CurrentFileName))
            {
                return ShowSaveDialog(out fileName) == DialogResult.OK;
            }

            fileName = Editor.CurrentFileName;
            return true;
        }

        /// <summary>
        /// The filter and the default extension come from the injected settings.
        /// </summary>
        private DialogResult ShowSaveDialog(out string fileName)
        {
            var dlg = new SaveFileDialog();
            dlg.Filter = m_FileExtensionSettings.Filter.ToString();
            dlg.DefaultExt = m_FileExtensionSettings.FileExtension;

            DialogResult dialogResult = dlg.ShowDialog();
            fileName = dlg.FileName;
            return dialogResult;
        }

        #endregion Private Methods
    }
}
