/*
 * Saves under a name chosen in a SaveFileDialog that is set up from the injected file extension
 * settings.
 */
using Ixvivex.Core.Runtime.UndoRedo;
using System.Windows.Forms;
using Vellalia.SyntaxEditor.Dialogs;

namespace Vellalia.SyntaxEditor.Commands
{
    public class SaveAsCommand : SyntaxEditorCommandBase
    {
        #region Private Fields

        private readonly ISyntaxEditorFileExtensionSettings m_FileExtensionSettings;

        #endregion Private Fields

        #region Public Constructors

        public SaveAsCommand(ISyntaxEditor syntaxEditor, ISyntaxEditorFileExtensionSettings fileExtensionSettings)
            : base(syntaxEditor)
        {
            m_FileExtensionSettings = fileExtensionSettings;
        }

        #endregion Public Constructors

        #region Protected Methods

        protected override bool DoExecute()
        {
            string fileName;
            // A cancelled dialog returns false without saving.
            if (!GetNewFileName(out fileName))
            {
                return false;
            }

            return Execute(fileName);
        }

        #endregion Protected Methods

        #region Public Properties

        /// <summary>
        /// Always enabled, even when the content is unmodified.
        /// </summary>
        public override bool Enabled
        {
            get { return true; }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Saves to the given path without checking for modifications, unlike SaveCommand.Execute,
        /// and returns the result of SaveFile.
        /// </summary>
        public bool Execute(string fileName)
        {
            return Editor.SaveFile(fileName);
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Returns true only for OK, and outputs FileName in either case.
        /// </summary>
        private bool GetNewFileName(out string fileName)
        {
            var dlg = new SaveFileDialog();
            dlg.DefaultExt = m_FileExtensionSettings.FileExtension;
            dlg.Filter = m_FileExtensionSettings.Filter.ToString();
            bool result = dlg.ShowDialog() == DialogResult.OK;
            fileName = dlg.FileName;
            return result;
        }

        #endregion Private Methods
    }
}
