/*
 * Reloads the current file from disk, discarding unsaved edits once the user confirms.
 */
using Ixvivex.Core.Runtime.UndoRedo;
using Vellalia.SyntaxEditor.Properties;
using System.Windows.Forms;

namespace Vellalia.SyntaxEditor.Commands
{
    public class RefreshCommand : SyntaxEditorCommandBase
    {
        #region Public Constructors

        public RefreshCommand(ISyntaxEditor syntaxEditor)
            : base(syntaxEditor)
        {
        }

        #endregion Public Constructors

        #region Protected Methods

        protected override bool DoExecute()
        {
            // The prompt appears only when the content is modified, and its default button is No.
            // Answering No keeps the edits and returns false.
            if (Editor.IsContentModified &&
                (MessageBoxHelper.ShowMessageBox(MessageBoxResources.ContinueLoosingAllModifications,
                    MessageBoxResources.ContentIsChanged, MessageBoxButtons.YesNo,
                    MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.No))
            {
                return false;
            }

            return Editor.LoadFile(Editor.CurrentFileName);
        }

        #endregion Protected Methods

        #region Public Properties

        public override bool Enabled
        {
            // Enabled only while the editor has a file name.
            get { return !string.IsNullOrEmpty(Editor.CurrentFileName); }
        }

        #endregion Public Properties
    }
}
