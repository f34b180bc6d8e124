/*
 * Sets a bookmark on the caret line, or removes it if one is already there. Enabled whenever the
 * editor has any lines.
 */
using Ixvivex.Core.Runtime.UndoRedo;

namespace Vellalia.SyntaxEditor.Commands
{
    public class ToggleBookmarkCommand : SyntaxEditorCommandBase
    {
        #region Public Constructors

        public ToggleBookmarkCommand(ISyntaxEditor syntaxEditor)
            : base(syntaxEditor)
        {
        }

        #endregion Public Constructors

        #region Protected Methods

        protected override bool DoExecute()
        {
            // Each run flips the state of the current line. The return value of
            // ClearBookmarkByLine is ignored, and true is reported.
            if (!Editor.Bookmarks.HasLineBookmark(Editor.CurrentLineNumber))
            {
                Editor.Bookmarks.SetBookmark(Editor.CurrentLineNumber);
            }
            else
            {
                Editor.Bookmarks.ClearBookmarkByLine(Editor.CurrentLineNumber);
            }

            return true;
        }

        #endregion Protected Methods

        #region Public Properties

        public override bool Enabled
        {
            get { return Editor.LinesCount > 0; }
        }

        #endregion Public Properties
    }
}
