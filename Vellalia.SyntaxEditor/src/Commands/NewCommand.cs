/*
 * Clears the editor for a new document, first offering to save unsaved changes through the
 * ProvideSavingCommand prompt.
 */
using Ixvivex.Core.Runtime.UndoRedo;
using System.Windows.Forms;

namespace Vellalia.SyntaxEditor.Commands
{
    public class NewCommand : ProvideSavingCommand
    {
        #region Public Constructors

        public NewCommand(ISyntaxEditor syntaxEditor, ISyntaxEditorFileExtensionSettings fileExtensionSettings)
            : base(syntaxEditor, fileExtensionSettings)
        {
        }

        #endregion Public Constructors

        #region Protected Methods

        /// <summary>
        /// With modified content, No continues and Yes saves but stops if saving fails. Cancel or
        /// any other answer stops. After that it clears through Execute(true).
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

            return Execute(true);
        }

        #endregion Protected Methods

        #region Public Properties

        public override bool Enabled
        {
            // Always enabled.
            get { return true; }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// When forceNew is true it clears at once without asking. When false it goes through
        /// DoExecute and its save prompt, which ends in Execute(true).
        /// </summary>
        public bool Execute(bool forceNew)
        {
            if (Enabled)
            {
                if (forceNew)
                {
                    Editor.TextFunctions.Clear();
                    return true;
                }

                return DoExecute();
            }

            return false;
        }

        #endregion Public Methods
    }
}
