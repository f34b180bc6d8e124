/*
 * Redoes the last undone edit through TextFunctions, and is enabled only while
 * TextFunctions.CanRedo is true.
 */
using Ixvivex.Core.Runtime.UndoRedo;

namespace Vellalia.SyntaxEditor.Commands
{
    public class RedoCommand : SyntaxEditorCommandBase
    {
        #region Public Constructors

        public RedoCommand(ISyntaxEditor syntaxEditor)
            : base(syntaxEditor)
        {
        }

        #endregion Public Constructors

        #region Protected Methods

        protected override bool DoExecute()
        {
            // Redo returns nothing to check, so the command reports true.
            Editor.TextFunctions.Redo();
            return true;
        }

        #endregion Protected Methods

        #region Public Properties

        public override bool Enabled
        {
            get { return Editor.TextFunctions.CanRedo; }
        }

        #endregion Public Properties
    }
}
