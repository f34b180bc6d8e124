/*
 * Pastes into the editor through TextFunctions, and is enabled only while TextFunctions.CanPaste
 * is true.
 */
using Ixvivex.Core.Runtime.UndoRedo;

namespace Vellalia.SyntaxEditor.Commands
{
    public class PasteCommand : SyntaxEditorCommandBase
    {
        #region Public Constructors

        public PasteCommand(ISyntaxEditor syntaxEditor)
            : base(syntaxEditor)
        {
        }

        #endregion Public Constructors

        #region Protected Methods

        protected override bool DoExecute()
        {
            // Paste returns nothing to check, so the command reports true.
            Editor.TextFunctions.Paste();
            return true;
        }

        #endregion Protected Methods

        #region Public Properties

        public override bool Enabled
        {
            get { return Editor.TextFunctions.CanPaste; }
        }

        #endregion Public Properties
    }
}
