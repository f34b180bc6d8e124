/*
 * Base for commands that must offer to save modified content first. WishToSave asks the user with
 * a Yes/No/Cancel message box, and SaveChanges saves through a new SaveCommand. Subclasses call
 * WishToSave and then call SaveChanges on Yes.
 */
using Ixvivex.Core.Runtime.UndoRedo;
using Vellalia.SyntaxEditor.Properties;
using System.Windows.Forms;

namespace Vellalia.SyntaxEditor.Commands
{
    public abstract class ProvideSavingCommand : SyntaxEditorCommandBase
    {
        #region Enums

        /// <summary>
        /// The three-way answer that DialogResult is reduced to.
        /// </summary>
        public enum SaveDialogResult
        {
            Yes,
            No,
            Cancel
        }

        #endregion Enums

        #region Private Fields

        /// <summary>
        /// Passed to each SaveCommand, so its save dialog uses these extension settings.
        /// </summary>
        private ISyntaxEditorFileExtensionSettings m_FileExtensionSettings;

        #endregion Private Fields

        #region Protected Constructors

        protected ProvideSavingCommand(ISyntaxEditor syntaxEditor, ISyntaxEditorFileExtensionSettings fileExtensionSettings)
            : base(syntaxEditor)
        {
            m_FileExtensionSettings = fileExtensionSettings;
        }

        #endregion Protected Constructors

        #region Protected Methods

        /// <summary>
        /// The message box title is Application.ProductName. Any DialogResult other than Yes or No
        /// maps to Cancel, so callers abort.
        /// </summary>
        protected static SaveDialogResult WishToSave()
        {
            var result = MessageBoxHelper.ShowMessageBox(MessageBoxResources.AskSavingChanges,
              Application.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);

            SaveDialogResult saveDialogResult;
            switch (result)
            {
                case DialogResult.Cancel:
                    saveDialogResult = SaveDialogResult.Cancel;
                    break;
                case DialogResult.No:
                    saveDialogResult = SaveDialogResult.No;
                    break;
                case DialogResult.Yes:
                    saveDialogResult = SaveDialogResult.Yes;
                    break;
                default:
                    saveDialogResult = SaveDialogResult.Cancel;
                    break;
            }

            return saveDialogResult;
        }

        /// <summary>
        /// Creates a new SaveCommand on each call; its result tells callers whether to go on.
        /// </summary>
        protected bool SaveChanges()
        {
            var saveCommand = new SaveCommand(Editor, m_FileExtensionSettings);
            return saveCommand.Execute();
        }

        #endregion Protected Methods
    }
}
