/*
 * Provides the text operations behind the commands. Each search and replace comes in a literal
 * form and in a form taking a pattern plus a prebuilt Regex. FindReplaceCommand builds that Regex
 * itself, so case handling follows its options.
 */
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;

namespace Vellalia.SyntaxEditor
{
    public interface ITextFunctions
    {
        #region Public Properties

        [Browsable(false)]
        bool ReadOnly { get; set; }

        [Browsable(false)]
        bool CanCopy { get; }

        [Browsable(false)]
        bool CanPaste { get; }

        [Browsable(false)]
        bool CanCut { get; }

        #endregion Public Properties

        #region Public Methods

        bool Find(string text, SearchOptions searchOptions);

        bool Find(string pattern, Regex regex, SearchOptions searchOptions);

        /// <summary>
        /// Continues the previous search. FindReplaceCommand calls it only after a Find with the
        /// same text and options, and treats false as no further match.
        /// </summary>
        bool FindNext();

        bool Replace(string oldText, string newText, SearchOptions searchOptions);

        bool Replace(string pattern, Regex regex, string newText, SearchOptions searchOptions);

        bool ReplaceAll(string oldText, string newText, SearchOptions searchOptions);

        bool ReplaceAll(string pattern, Regex regex, string newText, SearchOptions searchOptions);

        /// <summary>
        /// Replaces the current selection. FindReplaceCommand calls it only after checking that the
        /// selection equals the find text or is fully matched by its pattern.
        /// </summary>
        bool ReplaceSelected(string newText);

        void Copy();

        void Paste();

        void Cut();

        /// <summary>
        /// Takes a zero-based index; GotoLineCommand converts the dialog's one-based number before
        /// calling it.
        /// </summary>
        void GotoLine(int lineNumber);

        void HighlightLine(int lineNumber);

        void ClearAllLineHighlights();

        [Browsable(false)]
        bool CanUndo { get;  }

        [Browsable(false)]
        bool CanRedo { get; }

        void Redo();

        void Undo();

        void SelectText(Point start, Point end);

        void Insert(string text);

        void Clear();

        void MoveTo(Point textPosition);

        void MoveTo(int column, int line);

        void NewLine();

        void RemoveLine(int lineNumber);

        #endregion Public Methods
    }
}
