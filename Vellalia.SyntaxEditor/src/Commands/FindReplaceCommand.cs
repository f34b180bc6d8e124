/*
 * Runs find and replace for the editor through a FindAndReplaceDialog, which is given two
 * callbacks: findReplaceDlg_FindNext for searching and findReplaceDlg_Replace for replacing. Both
 * callbacks record the find and replacement strings in history lists held in fields. Those lists
 * and the last SearchOptions therefore carry over to every later dialog this command opens. The
 * command remembers the last FindNextArgs, so repeating the same text and options continues with
 * ITextFunctions.FindNext instead of a fresh Find. A single replacement compares the current
 * selection with the find text, replaces it on a match, and then always searches onward through
 * findReplaceDlg_FindNext.
 */
using System;
using System.Collections.Generic;
using Ixvivex.Core.Runtime.UndoRedo;
using Vellalia.SyntaxEditor.Dialogs;
using System.Text.RegularExpressions;
using System.Threading;

namespace Vellalia.SyntaxEditor.Commands
{
    public class FindReplaceCommand : SyntaxEditorCommandBase
    {
        #region Private Fields

        /// <summary>
        /// Replacement strings used before, kept in first-use order without duplicates; each new
        /// dialog receives this list.
        /// </summary>
        private readonly List<string> m_ListLastStringsForReplacements = new List<string>();
        private readonly List<string> m_ListLastStrings2Find = new List<string>();
        private readonly FindReplace m_FindOrReplace;

        /// <summary>
        /// Args of the last search that started a fresh Find. It is null before any search and
        /// after FindNext reports no further match, which forces the next call to start over.
        /// </summary>
        private FindNextArgs m_OldFindNextArgs;
        /// <summary>
        /// Starts as SearchOptions.None and is updated on each search, so the next dialog opens
        /// with the last options used.
        /// </summary>
        private SearchOptions m_LastSearchOptions;

        #endregion Private Fields

        #region Public Constructors

        public FindReplaceCommand(ISyntaxEditor syntaxEditor, FindReplace findOrReplace)
            : base(syntaxEditor)
        {
            m_FindOrReplace = findOrReplace;
        }

        #endregion Public Constructors

        #region Protected Methods

        /// <summary>
        /// Opens the dialog and returns true at once, without waiting for any search result.
        /// </summary>
        protected override bool DoExecute()
        {
            var findReplaceDlg = new FindAndReplaceDialog(m_FindOrReplace, m_ListLastStrings2Find,
                m_ListLastStringsForReplacements, m_LastSearchOptions,
                findReplaceDlg_FindNext, findReplaceDlg_Replace);

            findReplaceDlg.Show();

            return true;
        }

        #endregion Protected Methods

        #region Public Properties

        public override bool Enabled
        {
            // Disabled while the editor text is null or empty.
            get { return !string.IsNullOrEmpty(Editor.Text); }
        }

        #endregion Public Properties

        #region Private Methods

        /// <summary>
        /// Returns whether a match was found. With the same text and options as last time it
        /// continues with FindNext, so searching "foo" twice gives Find and then FindNext. When
        /// FindNext fails, m_OldFindNextArgs is cleared, so a third "foo" starts a new Find from
        /// scratch. Any change of text or options goes to a fresh Find.
        /// </summary>
        private bool findReplaceDlg_FindNext(FindNextArgs e)
        {
            if (!m_ListLastStrings2Find.Contains(e.Text2Find))
            {
                m_ListLastStrings2Find.Add(e.Text2Find);
            }

            m_LastSearchOptions = e.SearchOptions;

            if (m_OldFindNextArgs != null && e.Text2Find == m_OldFindNextArgs.Text2Find &&
                e.SearchOptions == m_OldFindNextArgs.SearchOptions)
            {
                if (!Editor.TextFunctions.FindNext())
                {
                    m_OldFindNextArgs = null;
                    return false;
                }
            }
            else
            {
                bool findSuccess;
                if ((e.SearchOptions & SearchOptions.UseRegularExpressions) != SearchOptions.UseRegularExpressions)
                {
                    findSuccess = Editor.TextFunctions.Find(e.Text2Find, e.SearchOptions);
                }
                else
                {
                    // Regex construction throws ArgumentException on an invalid pattern, before
                    // Find is reached.
                    Regex regex = GetNewRegex(e.Text2Find, e.SearchOptions);
                    findSuccess = Editor.TextFunctions.Find(e.Text2Find, regex,
                        e.SearchOptions);
                }

                m_OldFindNextArgs = e;
                return findSuccess;
            }

            return true;
        }

        /// <summary>
        /// Replace all returns false to the dialog whatever TextFunctions.ReplaceAll reported. A
        /// single replacement returns the result of the search that follows it.
        /// </summary>
        private bool findReplaceDlg_Replace(ReplaceArgs e)
        {
            if (!m_ListLastStringsForReplacements.Contains(e.TextForReplacement))
            {
                m_ListLastStringsForReplacements.Add(e.TextForReplacement);
            }

            if (e.ReplaceAll)
            {
                ReplaceAll(e);
                return false;
            }

            string text2Find;
            string selectedText;
            // When the search is case-insensitive these are uppercased copies, so the plain
            // equality test in Replace ignores case.
            GetFindWhatAndSelectedText(e, out text2Find, out selectedText);

            if ((e.SearchOptions & SearchOptions.UseRegularExpressions) != SearchOptions.UseRegularExpressions)
            {
                return Replace(e, text2Find, selectedText);
            }

            return ReplaceUsingRegularExpression(e, e.Text2Find, selectedText);
        }

        /// <summary>
        /// Replaces the selection only when the first regex match spans all of it. For example,
        /// pattern "a+" on the selection "aab" matches "aa", which differs, so nothing is replaced.
        /// Both outcomes then search on for the next match.
        /// </summary>
        private bool ReplaceUsingRegularExpression(ReplaceArgs e, string text2Find,
            string selectedText)
        {
            Match match = GetNewRegex(text2Find, e.SearchOptions).Match(selectedText);

            if (match.Success)
            {
                if (match.Value == selectedText)
                {
                    Editor.TextFunctions.ReplaceSelected(e.TextForReplacement);
                }

                return findReplaceDlg_FindNext(new FindNextArgs(e.Text2Find, e.SearchOptions));
            }

            return findReplaceDlg_FindNext(new FindNextArgs(e.Text2Find, e.SearchOptions));
        }

        /// <summary>
        /// The selection is replaced only when it equals the find text, which may be uppercased. A
        /// case-insensitive "abc" against the selection "AbC" gives "ABC" on both sides, so the
        /// selection is replaced.
        /// </summary>
        private bool Replace(ReplaceArgs e, string text2Find, string selectedText)
        {
            if (selectedText == text2Find)
            {
                Editor.TextFunctions.ReplaceSelected(e.TextForReplacement);
                return findReplaceDlg_FindNext(new FindNextArgs(e.Text2Find, e.SearchOptions));
            }

            return findReplaceDlg_FindNext(new FindNextArgs(e.Text2Find, e.SearchOptions));
        }

        /// <summary>
        /// Chooses a literal or a regex replace all depending on the UseRegularExpressions flag.
        /// </summary>
        private void ReplaceAll(ReplaceArgs e)
        {
            if ((e.SearchOptions & SearchOptions.UseRegularExpressions) != SearchOptions.UseRegularExpressions)
            {
                Editor.TextFunctions.ReplaceAll(e.Text2Find, e.TextForReplacement, e.SearchOptions);
            }
            else
            {
                Editor.TextFunctions.ReplaceAll(e.Text2Find, new Regex(e.Text2Find), e.TextForReplacement, e.SearchOptions);
            }
        }

        /// <summary>
        /// Outputs the find text and the current selection. Without CaseSensitive both are
        /// uppercased with the current thread culture; otherwise they are returned unchanged.
        /// </summary>
        private void GetFindWhatAndSelectedText(ReplaceArgs e, out string text2Find, out string selectedText)
        {
            text2Find = e.Text2Find;
            selectedText = Editor.SelectedText;
            if ((e.SearchOptions & SearchOptions.CaseSensitive) != SearchOptions.CaseSensitive)
            {
                text2Find = e.Text2Find.ToUpper(Thread.CurrentThread.CurrentCulture);
                selectedText = Editor.SelectedText.ToUpper(Thread.CurrentThread.CurrentCulture);
            }
        }

        /// <summary>
        /// IgnoreCase is added unless CaseSensitive is set.
        /// </summary>
        private static Regex GetNewRegex(string pattern, SearchOptions searchOptions)
        {
            Regex regex;
            if ((searchOptions & SearchOptions.CaseSensitive) == SearchOptions.CaseSensitive)
            {
                regex = new Regex(pattern);
            }
            else
            {
                regex = new Regex(pattern, RegexOptions.IgnoreCase);
            }

            return regex;
        }

        #endregion Private Methods
    }
}
