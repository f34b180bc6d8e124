/*
 * Undoes the last edit through TextFunctions, and is enabled only while TextFunctions.CanUndo is
 * true.
 */
using Ixvivex.Core.Runtime.UndoRedo;

namespace Vellalia.SyntaxEditor.Commands
{
    public class UndoCommand : SyntaxEditorCommandBase
    {
        #region Public Constructors

        public UndoCommand(ISyntaxEditor syntaxEditor)
            : base(syntaxEditor)
        {
        }

        #endregion Public Constructors

        #region Protected Methods

        protected override bool DoExecute()
        {
            // Undo returns nothing to check, so the command reports true.
            Editor.TextFunctions.Undo();
            return true;
        }

        #endregion Protected Methods

        #region Public Properties

        public override bool Enabled
        {
            get { return Editor.TextFunctions.CanUndo; }
        }

        #endregion Public Properties
    }
}
