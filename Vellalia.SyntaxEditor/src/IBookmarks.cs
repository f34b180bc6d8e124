/*
 * Holds the editor's bookmarks. Items is read-only, so bookmarks change only through SetBookmark
 * and the Clear methods. The goto commands scan Items against CurrentLineNumber before calling
 * GotoNextBookmark or GotoPreviousBookmark.
 */
using System.Collections.ObjectModel;

namespace Vellalia.SyntaxEditor
{
    public interface IBookmarks
    {
        #region Public Properties

        ReadOnlyCollection<IBookmark> Items { get; }

        #endregion Public Properties

        #region Public Methods

        bool GotoNextBookmark();

        bool GotoPreviousBookmark();

        bool GotoBookmarkById(int numberOfBookmark);

        bool HasLineBookmark(int lineNumber);

        IBookmark SetBookmark(int lineNumber);

        bool ClearBookmarkByLine(int lineNumber);

        void ClearAllBookmarks();

        #endregion Public Methods
    }
}
