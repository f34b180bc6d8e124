/*
 * Implements the editor's text operations by forwarding them to a QWhale SyntaxEdit. These cover
 * find and replace, clipboard, undo and redo, line navigation and highlighting, insert, and clear.
 * The ISyntaxEditor wrapper supplies the read-only guard (SureNotReadOnly), the selected text and
 * the bookmarks. Replace, ReplaceAll, ReplaceSelected, Cut, Paste, Undo, Redo, Insert, Clear,
 * NewLine and RemoveLine call SureNotReadOnly first and do nothing, or return false, when it
 * fails. Search options are translated bit by bit into QWhale flags by
 * ConvertSearchOptions2QWhaleSearchOptions before each QWhale search or replace call.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using QWhale.Editor;
using QWhale.Syntax;

namespace Vellalia.SyntaxEditor
{
    internal class TextFunctions : ITextFunctions
    {
        /// <summary>
        /// Each constant is a distinct bit (1, 2, 4, 8, 16, 32, 256), so they combine with | and
        /// are tested with &amp;. The converter and FindNext compare QWhale option values against
        /// them.
        /// </summary>
        private const QWhale.Editor.SearchOptions QWhaleCaseSensitive = (QWhale.Editor.SearchOptions)1;
        private const QWhale.Editor.SearchOptions QWhaleWholeWordsOnly = (QWhale.Editor.SearchOptions)2;
        private const QWhale.Editor.SearchOptions QWhaleRegularExpressions = (QWhale.Editor.SearchOptions)4;
        private const QWhale.Editor.SearchOptions QWhaleBackwardSearch = (QWhale.Editor.SearchOptions)8;
        private const QWhale.Editor.SearchOptions QWhaleSelectionOnly = (QWhale.Editor.SearchOptions)16;
        private const QWhale.Editor.SearchOptions QWhaleEntireScope = (QWhale.Editor.SearchOptions)32;
        private const QWhale.Editor.SearchOptions QWhalePromptOnReplace = (QWhale.Editor.SearchOptions)256;

        private ISyntaxEditor m_SyntaxEditor;
        private SyntaxEdit m_QWhaleEditor;

        /// <summary>
        /// Neither argument is checked for null. Only CanCopy, CanPaste and CanCut test
        /// m_QWhaleEditor for null, and every other member dereferences both fields directly.
        /// </summary>
        public TextFunctions(ISyntaxEditor syntaxEditor, SyntaxEdit qwhaleEditor)
        {
            m_QWhaleEditor = qwhaleEditor;
            m_SyntaxEditor = syntaxEditor;
        }

        #region Find/Replace

        public virtual bool Find(string text, SearchOptions searchOptions)
        {
            // This overload refuses UseRegularExpressions, so regex searches must go through the
            // overload that takes a Regex.
            if ((searchOptions & SearchOptions.UseRegularExpressions) == SearchOptions.UseRegularExpressions)
            {
                throw new WrongMethodException("Wrong method to find regular expressions.");
            }
            
            QWhale.Editor.SearchOptions qsearchOptions;
            ConvertSearchOptions2QWhaleSearchOptions(searchOptions, out qsearchOptions);

            return m_QWhaleEditor.Find(text, qsearchOptions);
        }

        public virtual bool Find(string pattern, Regex regex, SearchOptions searchOptions)
        {
            if ((searchOptions & SearchOptions.UseRegularExpressions) != SearchOptions.UseRegularExpressions)
            {
                throw new WrongMethodException("Wrong method! This \"Find\" method can be used for handling with regular expressions.");
            }
            // When CaseSensitive is absent and the regex lacks IgnoreCase, the regex is rebuilt
            // from pattern with its options plus IgnoreCase. For example, a Multiline regex
            // becomes Multiline|IgnoreCase. The pattern argument must therefore be the regex's own
            // pattern. If CaseSensitive is set, the regex is used as given.
            if ((searchOptions & SearchOptions.CaseSensitive) != SearchOptions.CaseSensitive && (regex.Options & RegexOptions.IgnoreCase) != RegexOptions.IgnoreCase)
            {
                regex = new Regex(pattern, regex.Options | RegexOptions.IgnoreCase);
            }

            QWhale.Editor.SearchOptions qsearchOptions;
            ConvertSearchOptions2QWhaleSearchOptions(searchOptions, out qsearchOptions);
            // The converted options always carry QWhaleRegularExpressions here, because the check
            // above requires UseRegularExpressions.
            return m_QWhaleEditor.Find(pattern, qsearchOptions, regex);
        }

        public virtual bool Replace(string oldText, string newText, SearchOptions searchOptions)
        {
            if (m_SyntaxEditor.SureNotReadOnly())
            {
                // The selection type and rectangle are captured before the replace and restored
                // after it, so the caller sees its original selection whatever the replace
                // changed.
                SelectionType selectionType = m_QWhaleEditor.Selection.SelectionType;
                Rectangle selectionRect = m_QWhaleEditor.Selection.SelectionRect;
                QWhale.Editor.SearchOptions qsearchOptions;
                ConvertSearchOptions2QWhaleSearchOptions(searchOptions, out qsearchOptions);
                bool isSucceeded = m_QWhaleEditor.Replace(oldText, newText, qsearchOptions);
                m_QWhaleEditor.Selection.SetSelection(selectionType, selectionRect);
                return isSucceeded;
            }

            return false;
        }

        public virtual bool Replace(string pattern, Regex regex, string newText, SearchOptions searchOptions)
        {
            if (m_SyntaxEditor.SureNotReadOnly())
            {
                SelectionType selectionType = m_QWhaleEditor.Selection.SelectionType;
                Rectangle selectionRect = m_QWhaleEditor.Selection.SelectionRect;
                QWhale.Editor.SearchOptions qsearchOptions;
                ConvertSearchOptions2QWhaleSearchOptions(searchOptions, out qsearchOptions);
                // This rebuilt Regex adds IgnoreCase and keeps the caller's other options.
                if ((searchOptions & SearchOptions.CaseSensitive) != SearchOptions.CaseSensitive && (regex.Options & RegexOptions.IgnoreCase) != RegexOptions.IgnoreCase)
                {
                    regex = new Regex(pattern, regex.Options | RegexOptions.IgnoreCase);
                }
                bool isSucceeded = m_QWhaleEditor.Replace(pattern, newText, qsearchOptions, regex);
                m_QWhaleEditor.Selection.SetSelection(selectionType, selectionRect);
                return isSucceeded;
            }

            return false;
        }
       
        public virtual bool ReplaceAll(string oldText, string newText, SearchOptions searchOptions)
        {
            if (m_SyntaxEditor.SureNotReadOnly())
            {
                SelectionType selectionType = m_QWhaleEditor.Selection.SelectionType;
                Rectangle selectionRect = m_QWhaleEditor.Selection.SelectionRect;
                QWhale.Editor.SearchOptions qsearchOptions;
                ConvertSearchOptions2QWhaleSearchOptions(searchOptions, out qsearchOptions);
                // The converter adds QWhaleEntireScope to every input except SearchOptions.None.
                // This branch therefore fires only for None: qsearchOptions goes from 0 to 32, so
                // ReplaceAll still covers the whole scope.
                if ((qsearchOptions & QWhaleSelectionOnly) != QWhaleSelectionOnly && (qsearchOptions & QWhaleEntireScope) != QWhaleEntireScope)
                {
                    qsearchOptions = QWhaleEntireScope | qsearchOptions;
                }
                // QWhale's ReplaceAll returns a count, and success means at least one replacement;
                // zero matches gives false.
                bool isSucceeded = (m_QWhaleEditor.ReplaceAll(oldText, newText, qsearchOptions) > 0);
                m_QWhaleEditor.Selection.SetSelection(selectionType, selectionRect);
                return isSucceeded;
            }

            return false;
        }

        public virtual bool ReplaceAll(string pattern, Regex regex, string newText, SearchOptions searchOptions)
        {
            if (m_SyntaxEditor.SureNotReadOnly())
            {
                SelectionType selectionType = m_QWhaleEditor.Selection.SelectionType;
                Rectangle selectionRect = m_QWhaleEditor.Selection.SelectionRect;
                QWhale.Editor.SearchOptions qsearchOptions;
                ConvertSearchOptions2QWhaleSearchOptions(searchOptions, out qsearchOptions);
                if ((qsearchOptions & QWhaleSelectionOnly) != QWhaleSelectionOnly && (qsearchOptions & QWhaleEntireScope) != QWhaleEntireScope)
                {
                    qsearchOptions = QWhaleEntireScope | qsearchOptions;
                }
                // Same IgnoreCase rebuild as in the regex Find overload, with the same requirement
                // that pattern match the regex.
                if ((searchOptions & SearchOptions.CaseSensitive) != SearchOptions.CaseSensitive && (regex.Options & RegexOptions.IgnoreCase) != RegexOptions.IgnoreCase)
                {
                    regex = new Regex(pattern, regex.Options | RegexOptions.IgnoreCase);
                }
                bool isSucceeded = (m_QWhaleEditor.ReplaceAll(pattern, newText, qsearchOptions, regex) > 0);
                m_QWhaleEditor.Selection.SetSelection(selectionType, selectionRect);
                return isSucceeded;
            }

            return false;
        }

        public virtual bool ReplaceSelected(string newText)
        {
            // An empty or null selection returns false without inserting, so newText is never
            // inserted at a bare caret.
            if (m_SyntaxEditor.SureNotReadOnly() && !string.IsNullOrEmpty(m_SyntaxEditor.SelectedText))
            {
                m_QWhaleEditor.Selection.SelectedText = newText;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Converts the search options to qwhale search options.
        /// </summary>
        /// <param name="searchOptions">The old search options.</param>
        /// <param name="qwhaleSearchOptions">The new search options.</param>
        private static void ConvertSearchOptions2QWhaleSearchOptions(SearchOptions searchOptions, out QWhale.Editor.SearchOptions qwhaleSearchOptions)
        {
            // Worked example: BackwardSearch|CaseSensitive gives 8|1, plus the unconditional 32,
            // for a total of 41. For None the early return leaves 0, so None alone gets no
            // QWhaleEntireScope.
            qwhaleSearchOptions = 0;

            // None
            if (searchOptions == SearchOptions.None)
            {
                qwhaleSearchOptions = 0;

                return;
            }

            if ((searchOptions & SearchOptions.BackwardSearch) == SearchOptions.BackwardSearch)
            {
                qwhaleSearchOptions |= QWhaleBackwardSearch;
            }

            if ((searchOptions & SearchOptions.CaseSensitive) == SearchOptions.CaseSensitive)
            {
                qwhaleSearchOptions |= QWhaleCaseSensitive;
            }

            // QWhaleEntireScope is added for every non-None input, even alongside SelectionOnly,
            // which then yields both 16 and 32.
            qwhaleSearchOptions |= QWhaleEntireScope;

            if ((searchOptions & SearchOptions.PromptOnReplace) == SearchOptions.PromptOnReplace)
            {
                qwhaleSearchOptions |= QWhalePromptOnReplace;
            }
            
            if ((searchOptions & SearchOptions.SelectionOnly) == SearchOptions.SelectionOnly)
            {
                qwhaleSearchOptions |= QWhaleSelectionOnly;
            }
            
            if ((searchOptions & SearchOptions.UseRegularExpressions) == SearchOptions.UseRegularExpressions)
            {
                qwhaleSearchOptions |= QWhaleRegularExpressions;
            }
            
            if ((searchOptions & SearchOptions.WholeWordsOnly) == SearchOptions.WholeWordsOnly)
            {
                qwhaleSearchOptions |= QWhaleWholeWordsOnly;
            }
        }

        #endregion

        #region FindNext

        public bool FindNext()
        {
            // The direction comes from whatever search options the QWhale editor currently holds.
            // When the backward bit is set, FindPrevious is called so the next search keeps the
            // same direction.
            if ((m_QWhaleEditor.SearchOptions & QWhaleBackwardSearch) == QWhaleBackwardSearch)
            {
                return m_QWhaleEditor.FindPrevious();
            }
            
            return m_QWhaleEditor.FindNext();
        }

        #endregion

        #region Cut/Copy/Paste etc.
 
        public virtual bool ReadOnly
        {
            // Maps straight onto the QWhale source's Readonly flag. CanPaste, CanCut, CanUndo and
            // CanRedo all AND their result with !ReadOnly.
            get { return m_QWhaleEditor.Source.Readonly; }
            set { m_QWhaleEditor.Source.Readonly = value; }
        }

        [global::System.ComponentModel.Browsable(false)]
        public virtual bool CanCopy
        {
            get { return (m_QWhaleEditor != null && m_QWhaleEditor.Selection.CanCopy()); }
        }

        [global::System.ComponentModel.Browsable(false)]
        public virtual bool CanPaste
        {
            get 
            {
                // Short-circuiting checks the null editor first. Paste is offered only when the
                // clipboard holds both UnicodeText and Text formats, QWhale allows a paste, and
                // the source is writable.
                return m_QWhaleEditor != null && Clipboard.ContainsData(DataFormats.UnicodeText) && Clipboard.ContainsData(DataFormats.Text) && m_QWhaleEditor.Selection.CanPaste() && !ReadOnly; 
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can cut.
        /// </summary>
        /// <value><c>true</c> if this instance can cut; otherwise, <c>false</c>.</value>
        [global::System.ComponentModel.Browsable(false)]
        public virtual bool CanCut
        {
            get { return (m_QWhaleEditor != null && m_QWhaleEditor.Selection.CanCut() && !ReadOnly); }
        }

        /// <summary>
        /// Cuts the selected text into the System.Windows.Forms.Clipboard. The selected text is
        /// removed from the editor.
        /// </summary>
        /// <filterpriority>1</filterpriority>
        public virtual void Cut()
        {
            if (m_SyntaxEditor.SureNotReadOnly())
            {
                m_QWhaleEditor.Selection.Cut();
            }
        }

        /// <summary>
        /// Copies the selected text to the System.Windows.Forms.Clipboard.
        /// </summary>
        /// <filterpriority>1</filterpriority>
        public virtual void Copy()
        {
            // No read-only check is made, since copying leaves the text unchanged.
            m_QWhaleEditor.Selection.Copy();
        }

        /// <summary>
        /// Replaces the selected text of this instance with the text from the System.Windows.Forms.Clipboard.
        /// </summary>
        /// <filterpriority>1</filterpriority>
        public virtual void Paste()
        {
            if (m_SyntaxEditor.SureNotReadOnly())
            {
                m_QWhaleEditor.Selection.Paste();
            }
        }
        
        #endregion

        #region GotoLine/LineMarks etc.
        
        /// <summary>
        /// The public methods are non-virtual and delegate to protected virtual Core methods, so
        /// subclasses can override the behaviour while the entry points stay fixed.
        /// </summary>
        public void GotoLine(int lineNumber)
        {
            GotoLineCore(lineNumber);
        }

        protected virtual void GotoLineCore(int lineNumber)
        {
            // The point is (column, line), so this moves to column 0 of the given line before
            // QWhale's MoveLineBeginCycled adjusts the caret within that line.
            m_QWhaleEditor.MoveTo(new Point(0, lineNumber));
            m_QWhaleEditor.MoveLineBeginCycled();
        }

        public void HighlightLine(int lineNumber)
        {
            HighlightLineCore(lineNumber);
        }

        protected virtual void HighlightLineCore(int lineNumber)
        {
            // The highlight reuses the line style registered under the name "breakpoint" in the
            // editor's LineStyles and applies it to the source's per-line styles.
            m_QWhaleEditor.Source.LineStyles.SetLineStyle(lineNumber, m_QWhaleEditor.LineStyles.IndexOfName("breakpoint"));
        }

        public void ClearAllLineHighlights()
        {
            ClearAllLineHighlightsCore();
        }

        protected virtual void ClearAllLineHighlightsCore()
        {
            // The clear is bracketed by BeginUpdate and EndUpdate on the source. Invalidate then
            // repaints the control so the removed highlights vanish from the screen.
            m_QWhaleEditor.Source.BeginUpdate();
            m_QWhaleEditor.Source.LineStyles.Clear();
            m_QWhaleEditor.Source.EndUpdate();
            m_QWhaleEditor.Invalidate();
        }

        #endregion

        #region Undo/Redo/Select etc.

        [global::System.ComponentModel.Browsable(false)]
        public bool CanUndo
        {
            get { return m_QWhaleEditor.Source.CanUndo() && !ReadOnly; }
        }

        [global::System.ComponentModel.Browsable(false)]
        public bool CanRedo
        {
            get { return m_QWhaleEditor.Source.CanRedo() && !ReadOnly; }
        }

        /// <summary>
        /// Performs a redo
        /// </summary>
        /// <filterpriority>1</filterpriority>
        public void Redo()
        {
            if (m_SyntaxEditor.SureNotReadOnly())
            {
                m_QWhaleEditor.Source.Redo();
            }
        }
        
        /// <summary>
        /// Performs an undo
        /// </summary>
        /// <filterpriority>1</filterpriority>
        public void Undo()
        {
            if (m_SyntaxEditor.SureNotReadOnly())
            {
                m_QWhaleEditor.Source.Undo();
            }
        }

        /// <summary>
        /// Selects a range of text in the text box between given points
        /// </summary>
        /// <param name="start">The start Point, character based(Not pixel based point)</param>
        /// <param name="end">The end Point, character based(Not pixel based point)</param>
        public void SelectText(Point start, Point end)
        {
            // A Stream selection runs continuously from start to end across lines, not as a
            // rectangular block.
            m_QWhaleEditor.Selection.SetSelection(QWhale.Editor.SelectionType.Stream, start, end); 
        }

        #endregion

        public virtual void Insert(string text)
        {
            if (m_SyntaxEditor.SureNotReadOnly())
            {
                // Only "\r\n" is treated as a break, so a lone "\n" is inserted as is. Example:
                // "a\r\nb\r\n" splits into "a", "b" and "", giving insert a, NewLine, insert b,
                // NewLine, then insert "". Each NewLine repeats the read-only check.
                if (text.Contains("\r\n"))
                {
                    string[] result = text.Split(new string[] { "\r\n" }, StringSplitOptions.None);
                    for(int i = 0 ; i < result.Length ; i++)
                    {
                        m_QWhaleEditor.Source.Insert(result[i]);
                        // A line break follows every piece but the last.
                        if (i != result.Length - 1)
                        {
                            NewLine();
                        }
                    }
                }
                else
                {
                    m_QWhaleEditor.Source.Insert(text);
                }
            }
        }
 
        public virtual void Clear()
        {
            if (m_SyntaxEditor.SureNotReadOnly())
            {
                // Bookmarks are cleared in both the QWhale source and the wrapper, and highlights
                // through the wrapper's TextFunctions, before the lines are removed. The casts
                // below require the wrapper to be a SyntaxEditorControl, otherwise
                // InvalidCastException is thrown.
                m_QWhaleEditor.Source.BookMarks.ClearAllBookMarks();
                m_SyntaxEditor.Bookmarks.ClearAllBookmarks();
                m_SyntaxEditor.TextFunctions.ClearAllLineHighlights();
                m_QWhaleEditor.Lines.Clear();
                ((SyntaxEditorControl)m_SyntaxEditor).FireLinesCountChangedEvent(0);
                ((SyntaxEditorControl)m_SyntaxEditor).IsContentModified = false;
                ((SyntaxEditorControl)m_SyntaxEditor).CurrentFileName = string.Empty;
                // After the content is emptied, the line-count event reports 0, the modified flag
                // and file name are reset, and the caret returns to the origin.
                m_QWhaleEditor.Position = new Point(0, 0);
            }
        }

        #region Navigation

        protected virtual void MoveToCore(Point textPosition)
        {
            m_QWhaleEditor.Source.MoveTo(textPosition);
        }

        public void MoveTo(Point textPosition)
        {
            MoveToCore(textPosition);
        }

        public void MoveTo(int column, int line)
        {
            MoveToCore(new Point(column, line));
        }

        #endregion

        public virtual void NewLine()
        {
            if (m_SyntaxEditor.SureNotReadOnly())
            {
                m_QWhaleEditor.Source.NewLine();
            }
        }

        public virtual void RemoveLine(int lineNumber)
        {
            if (m_SyntaxEditor.SureNotReadOnly())
            {
                // The caret is captured before removal, because removing the line shifts the lines
                // below it.
                Point oldCurrentPosition = m_SyntaxEditor.CurrentPosition;
                m_QWhaleEditor.Lines.RemoveAt(lineNumber);
                ((SyntaxEditorControl)m_SyntaxEditor).FireLinesCountChangedEvent(lineNumber);
                SetCurrentPositionAfterRemovingLine(lineNumber, oldCurrentPosition);
            }
        }

        private void SetCurrentPositionAfterRemovingLine(int removedLineNumber, Point oldPosition)
        {
            if (oldPosition.Y > removedLineNumber)
            {
                this.MoveTo(oldPosition.X, oldPosition.Y - 1);
            }
            else if (oldPosition.Y == removedLineNumber)
            {
                if (removedLineNumber == 0)
                {
                    this.MoveTo(0, 0);
                }
                else
                {
                    this.MoveTo(0, oldPosition.Y);
                }
            }
        }

        public override string ToString()
        {
            // Returns the wrapper's Text, not the QWhale editor's, so callers see whatever the
            // wrapper exposes.
            return m_SyntaxEditor.Text;
        }
    }
}
