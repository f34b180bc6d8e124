/*
 * Jumps to the next bookmark, and is enabled only when some bookmark lies after the caret line.
 */
using Ixvivex.Core.Runtime.UndoRedo;

namespace Vellalia.SyntaxEditor.Commands
{
    public class GotoNextBookmarkCommand : SyntaxEditorCommandBase
    {
        #region Public Constructors

        public GotoNextBookmarkCommand(ISyntaxEditor syntaxEditor)
            : base(syntaxEditor)
        {
        }

        #endregion Public Constructors

        #region Protected Methods

        protected override bool DoExecute()
        {
            return Editor.Bookmarks.GotoNextBookmark();
        }

        #endregion Protected Methods

        #region Public Properties

        public override bool Enabled
        {
            get
            {
                // Scans every bookmark in turn and returns true at the first with a LineNumber
                // greater than CurrentLineNumber. It returns false for an empty list or when all
                // bookmarks are on or before the current line.
                foreach (IBookmark bookmark in Editor.Bookmarks.Items)
                {
                    if (bookmark.LineNumber > Editor.CurrentLineNumber)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        #endregion Public Properties
    }
}
