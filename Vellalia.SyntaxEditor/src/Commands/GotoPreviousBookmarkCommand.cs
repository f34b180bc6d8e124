/*
 * Jumps to the previous bookmark, and is enabled only when some bookmark lies before the caret
 * line.
 */
using Ixvivex.Core.Runtime.UndoRedo;

namespace Vellalia.SyntaxEditor.Commands
{
    public class GotoPreviousBookmarkCommand : SyntaxEditorCommandBase
    {
        #region Public Constructors

        public GotoPreviousBookmarkCommand(ISyntaxEditor syntaxEditor)
            : base(syntaxEditor)
        {
        }

        #endregion Public Constructors

        #region Protected Methods

        protected override bool DoExecute()
        {
            return Editor.Bookmarks.GotoPreviousBookmark();
        }

        #endregion Protected Methods

        #region Public Properties

        public override bool Enabled
        {
            get
            {
                // Returns true at the first bookmark above the current line, and false for an
                // empty list or when none is above it.
                foreach (IBookmark bookmark in Editor.Bookmarks.Items)
                {
                    if (bookmark.LineNumber < Editor.CurrentLineNumber)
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
