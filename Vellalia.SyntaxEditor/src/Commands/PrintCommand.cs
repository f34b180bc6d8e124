/*
 * Prints the editor content, and is enabled when there is at least one line.
 */
using Ixvivex.Core.Runtime.UndoRedo;

namespace Vellalia.SyntaxEditor.Commands
{
    [SupportsUndoRedo(false)]
    public class PrintCommand : SyntaxEditorCommandBase
    {
        #region Public Constructors

        public PrintCommand(ISyntaxEditor syntaxEditor)
            : base(syntaxEditor)
        {
        }

        #endregion Public Constructors

        #region Protected Methods

        protected override bool DoExecute()
        {
            // The bool returned by Print is ignored, and the command reports true.
            Editor.Print();
            return true;
        }

        #endregion Protected Methods

        #region Public Properties

        public override bool Enabled
        {
            get { return (Editor.LinesCount > 0); }
        }

        #endregion Public Properties
    }
}
