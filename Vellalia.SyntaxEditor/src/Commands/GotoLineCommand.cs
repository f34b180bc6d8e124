/*
 * Moves the caret to a line chosen in a GotoLineDialog, turning the dialog's one-based number into
 * the zero-based index that GotoLine takes.
 */
using System.Windows.Forms;
using Ixvivex.Core.Runtime.UndoRedo;
using Vellalia.SyntaxEditor.Dialogs;

namespace Vellalia.SyntaxEditor.Commands
{
    public class GotoLineCommand : SyntaxEditorCommandBase
    {
        #region Public Constructors

        public GotoLineCommand(ISyntaxEditor syntaxEditor)
            : base(syntaxEditor)
        {
        }

        #endregion Public Constructors

        #region Protected Methods

        protected override bool DoExecute()
        {
            var gotoLineDialog = new GotoLineDialog();

            int lineNumber;
            // Execute runs only when the dialog returns OK; entering 1 calls Execute(0).
            return gotoLineDialog.ExecuteDialog(Editor.LinesCount, out lineNumber) == DialogResult.OK &&
                   Execute(lineNumber - 1);
        }

        #endregion Protected Methods

        #region Public Properties

        public override bool Enabled
        {
            // Requires at least two lines.
            get { return (Editor.LinesCount > 1); }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Accepts a zero-based index from 0 to LinesCount-1. If the index is out of range or the
        /// command is disabled, it returns false without moving.
        /// </summary>
        public bool Execute(int lineNumber)
        {
            if (Enabled && lineNumber >= 0 && lineNumber < Editor.LinesCount && lineNumber <= Editor.LinesCount)
            {
                Editor.TextFunctions.GotoLine(lineNumber);
                return true;
            }

            return false;
        }

        #endregion Public Methods
    }
}
