// Stands in for QWhale's editor control (QWhale.Editor.SyntaxEdit), built on a multi-line WinForms
// TextBox: text and caret in columns and lines, selection, key bindings, find and replace, load, save
// and HTML export. Positions are points of (column, line), both zero based.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using QWhale.Syntax;

namespace QWhale.Editor
{
    [Flags]
    public enum SearchOptions
    {
        CaseSensitive = 1,
        WholeWordsOnly = 2,
        RegularExpressions = 4,
        BackwardSearch = 8,
        SelectionOnly = 16,
        EntireScope = 32,
        PromptOnReplace = 256
    }

    [Flags]
    public enum GutterOptions
    {
        PaintLineNumbers = 1,
        PaintLinesOnGutter = 2
    }

    public enum ExportFormat
    {
        Html
    }

    [Flags]
    public enum NotifyEventStates
    {
        ContentChanged = 1
    }

    public class NotifyEventArgs : EventArgs
    {
        public NotifyEventArgs(NotifyEventStates state, int firstChanged)
        {
            State = state;
            FirstChanged = firstChanged;
        }

        public NotifyEventStates State { get; }

        /// <summary>
        /// The first line whose text changed.
        /// </summary>
        public int FirstChanged { get; }
    }

    /// <summary>
    /// Holds the gutter flags; the TextBox has no gutter to paint them on.
    /// </summary>
    public class Gutter
    {
        public GutterOptions Options { get; set; }
    }

    /// <summary>
    /// Key bindings that run before the TextBox sees the key.
    /// </summary>
    public class KeyList
    {
        private readonly Dictionary<Keys, Action> m_Actions = new Dictionary<Keys, Action>();

        public void Add(Keys keys, Action action)
        {
            m_Actions[keys] = action;
        }

        public void Remove(Keys keys)
        {
            m_Actions.Remove(keys);
        }

        internal bool Run(Keys keys)
        {
            Action action;
            if (!m_Actions.TryGetValue(keys, out action))
            {
                return false;
            }
            action();
            return true;
        }
    }

    public class SyntaxEdit : TextBox
    {
        private readonly TextSource m_Source;
        private readonly Selection m_Selection;
        private readonly LineList m_Lines;
        private readonly KeyList m_KeyList = new KeyList();
        private readonly LineStyles m_LineStyles = new LineStyles();
        private readonly Gutter m_Gutter = new Gutter();
        private readonly Printing m_Printing;
        private string m_LastText = string.Empty;
        private int m_LastSelectionStart;
        private int m_LastSelectionLength;

        // The last search: its text, options and pattern, and its scope as the distances from both ends of
        // the text, so that replacing inside the scope keeps it.
        private string m_SearchText;
        private Regex m_SearchRegex;
        private SearchOptions m_SearchOptions;
        private int m_ScopeStart;
        private int m_ScopeEndFromBack;
        private Match m_Match;

        public SyntaxEdit()
        {
            m_Source = new TextSource(this);
            m_Selection = new Selection(this);
            m_Lines = new LineList(this);
            m_Printing = new Printing(this);
            Multiline = true;
            AcceptsReturn = true;
            AcceptsTab = true;
            WordWrap = false;
            ScrollBars = ScrollBars.Both;
            HideSelection = false;
            MaxLength = int.MaxValue;
        }

        public SyntaxEdit(IContainer container)
            : this()
        {
            container.Add(this);
        }

        public event EventHandler SelectionChanged;

        public event EventHandler<NotifyEventArgs> SourceStateChanged;

        public TextSource Source => m_Source;

        public Selection Selection => m_Selection;

        public new LineList Lines => m_Lines;

        public KeyList KeyList => m_KeyList;

        public LineStyles LineStyles => m_LineStyles;

        public Gutter Gutter => m_Gutter;

        public Printing Printing => m_Printing;

        public SearchOptions SearchOptions => m_SearchOptions;

        public bool AcceptReturns
        {
            get => AcceptsReturn;
            set => AcceptsReturn = value;
        }

        /// <summary>
        /// Setting the text starts a new document: the undo history is dropped.
        /// </summary>
        public override string Text
        {
            get => base.Text;
            set
            {
                base.Text = value;
                m_Source?.ClearUndo();
            }
        }

        /// <summary>
        /// The caret (the start of the selection).
        /// </summary>
        public Point Position
        {
            get => IndexToPoint(SelectionStart);
            set => MoveTo(value);
        }

        public void MoveTo(Point position)
        {
            Select(PointToIndex(position), 0);
            ScrollToCaret();
            CheckSelectionChanged();
        }

        /// <summary>
        /// Moves the caret to the first non-blank character of its line, or to column 0 if it is there.
        /// </summary>
        public void MoveLineBeginCycled()
        {
            Point position = Position;
            string line = Lines[position.Y];
            int indent = 0;
            while (indent < line.Length && char.IsWhiteSpace(line[indent]))
            {
                indent++;
            }
            MoveTo(new Point(position.X == indent ? 0 : indent, position.Y));
        }

        #region Files

        public bool LoadFile(string fileName)
        {
            string text;
            try
            {
                text = File.ReadAllText(fileName);
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
            Text = text;
            return true;
        }

        public bool SaveFile(string fileName)
        {
            return Write(fileName, Text);
        }

        /// <summary>
        /// Writes the text as an HTML page that shows it as preformatted text.
        /// </summary>
        public bool SaveFile(string fileName, ExportFormat format)
        {
            string html = string.Format(
                "<html>\r\n<head>\r\n<meta charset=\"utf-8\">\r\n<title>{0}</title>\r\n</head>\r\n<body>\r\n<pre>{1}</pre>\r\n</body>\r\n</html>\r\n",
                WebUtility.HtmlEncode(Path.GetFileNameWithoutExtension(fileName)), WebUtility.HtmlEncode(Text));
            return Write(fileName, html);
        }

        private static bool Write(string fileName, string text)
        {
            try
            {
                File.WriteAllText(fileName, text);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        #endregion

        #region Find and replace

        public bool Find(string text, SearchOptions options)
        {
            return Find(text, options, null);
        }

        /// <summary>
        /// Starts a search: with EntireScope from the start (or end) of the scope, otherwise from the caret.
        /// The scope is the selection with SelectionOnly, otherwise the whole text.
        /// </summary>
        public bool Find(string text, SearchOptions options, Regex regex)
        {
            StartSearch(text, options, regex);
            bool backward = (options & SearchOptions.BackwardSearch) != 0;
            int from = (options & SearchOptions.EntireScope) != 0
                ? (backward ? base.Text.Length - m_ScopeEndFromBack : m_ScopeStart)
                : SelectionStart;
            return Search(from, backward);
        }

        public bool FindNext()
        {
            return m_SearchText != null && Search(SelectionStart + SelectionLength, false);
        }

        public bool FindPrevious()
        {
            return m_SearchText != null && Search(SelectionStart, true);
        }

        public bool Replace(string text, string replaceWith, SearchOptions options)
        {
            return Replace(text, replaceWith, options, null);
        }

        /// <summary>
        /// Finds the next occurrence and replaces it; false if there is none or the user declines it.
        /// </summary>
        public bool Replace(string text, string replaceWith, SearchOptions options, Regex regex)
        {
            if (!Find(text, options, regex))
            {
                return false;
            }
            if ((options & SearchOptions.PromptOnReplace) != 0 && AskReplace(m_Match) != DialogResult.Yes)
            {
                return false;
            }
            ReplaceRange(m_Match.Index, m_Match.Length, Replacement(m_Match, replaceWith));
            return true;
        }

        public int ReplaceAll(string text, string replaceWith, SearchOptions options)
        {
            return ReplaceAll(text, replaceWith, options, null);
        }

        /// <summary>
        /// Replaces every occurrence in the scope (from the caret on without EntireScope or SelectionOnly)
        /// as one undo step, and returns how many were replaced.
        /// </summary>
        public int ReplaceAll(string text, string replaceWith, SearchOptions options, Regex regex)
        {
            StartSearch(text, options, regex);
            int from = (options & (SearchOptions.EntireScope | SearchOptions.SelectionOnly)) != 0 ? m_ScopeStart : SelectionStart;
            var replaced = new List<Match>();
            foreach (Match match in Matches())
            {
                if (match.Index < from)
                {
                    continue;
                }
                if ((options & SearchOptions.PromptOnReplace) != 0)
                {
                    Select(match.Index, match.Length);
                    DialogResult answer = AskReplace(match);
                    if (answer == DialogResult.Cancel)
                    {
                        break;
                    }
                    if (answer == DialogResult.No)
                    {
                        continue;
                    }
                }
                replaced.Add(match);
            }
            if (replaced.Count == 0)
            {
                return 0;
            }

            string current = base.Text;
            int start = replaced[0].Index;
            int end = replaced[replaced.Count - 1].Index + replaced[replaced.Count - 1].Length;
            var result = new System.Text.StringBuilder();
            int position = start;
            foreach (Match match in replaced)
            {
                result.Append(current, position, match.Index - position).Append(Replacement(match, replaceWith));
                position = match.Index + match.Length;
            }
            ReplaceRange(start, end - start, result.ToString());
            return replaced.Count;
        }

        private void StartSearch(string text, SearchOptions options, Regex regex)
        {
            m_SearchText = text;
            m_SearchOptions = options;
            m_SearchRegex = regex;
            bool inSelection = (options & SearchOptions.SelectionOnly) != 0 && SelectionLength > 0;
            m_ScopeStart = inSelection ? SelectionStart : 0;
            m_ScopeEndFromBack = inSelection ? base.Text.Length - SelectionStart - SelectionLength : 0;
        }

        /// <summary>
        /// Selects the first match at or after from, or backward the last match that ends at or before it.
        /// </summary>
        private bool Search(int from, bool backward)
        {
            Match found = null;
            foreach (Match match in Matches())
            {
                if (!backward && match.Index >= from)
                {
                    found = match;
                    break;
                }
                if (backward && match.Index + match.Length <= from)
                {
                    found = match;
                }
            }
            if (found == null)
            {
                return false;
            }
            m_Match = found;
            Select(found.Index, found.Length);
            ScrollToCaret();
            CheckSelectionChanged();
            return true;
        }

        /// <summary>
        /// The non-empty matches of the last search inside its scope; plain text is matched literally.
        /// </summary>
        private IEnumerable<Match> Matches()
        {
            bool caseSensitive = (m_SearchOptions & SearchOptions.CaseSensitive) != 0;
            Regex regex = m_SearchRegex ?? new Regex(Regex.Escape(m_SearchText), caseSensitive ? RegexOptions.None : RegexOptions.IgnoreCase);
            string text = base.Text;
            int scopeEnd = text.Length - m_ScopeEndFromBack;
            foreach (Match match in regex.Matches(text))
            {
                if (match.Length > 0 && match.Index >= m_ScopeStart && match.Index + match.Length <= scopeEnd
                    && ((m_SearchOptions & SearchOptions.WholeWordsOnly) == 0 || IsWholeWord(text, match)))
                {
                    yield return match;
                }
            }
        }

        private static bool IsWholeWord(string text, Match match)
        {
            int end = match.Index + match.Length;
            return (match.Index == 0 || !IsWordChar(text[match.Index - 1])) && (end == text.Length || !IsWordChar(text[end]));
        }

        private static bool IsWordChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_';
        }

        private string Replacement(Match match, string replaceWith)
        {
            return m_SearchRegex != null ? match.Result(replaceWith) : replaceWith;
        }

        private DialogResult AskReplace(Match match)
        {
            return MessageBox.Show(this, string.Format("Replace this occurrence of '{0}'?", match.Value), "Replace",
                MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        }

        #endregion

        #region Positions and edits

        /// <summary>
        /// The index where each line starts; a line ends at "\r\n", "\n" or "\r".
        /// </summary>
        internal static List<int> LineStarts(string text)
        {
            var starts = new List<int> { 0 };
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                {
                    i++;
                }
                if (text[i] == '\n' || text[i] == '\r')
                {
                    starts.Add(i + 1);
                }
            }
            return starts;
        }

        /// <summary>
        /// The index after the last character of the line, before its line break.
        /// </summary>
        internal static int LineEnd(string text, List<int> starts, int line)
        {
            if (line + 1 >= starts.Count)
            {
                return text.Length;
            }
            int end = starts[line + 1] - 1;
            if (text[end] == '\n' && end > starts[line] && text[end - 1] == '\r')
            {
                end--;
            }
            return end;
        }

        internal Point IndexToPoint(int index)
        {
            List<int> starts = LineStarts(base.Text);
            int line = starts.Count - 1;
            while (starts[line] > index)
            {
                line--;
            }
            return new Point(index - starts[line], line);
        }

        /// <summary>
        /// The index of a position, kept inside the text and its line.
        /// </summary>
        internal int PointToIndex(Point position)
        {
            string text = base.Text;
            List<int> starts = LineStarts(text);
            int line = Math.Max(0, Math.Min(position.Y, starts.Count - 1));
            return Math.Min(starts[line] + Math.Max(0, position.X), LineEnd(text, starts, line));
        }

        internal void ReplaceRange(int start, int length, string text)
        {
            Select(start, length);
            SelectedText = text;
        }

        internal void CheckSelectionChanged()
        {
            if (SelectionStart != m_LastSelectionStart || SelectionLength != m_LastSelectionLength)
            {
                m_LastSelectionStart = SelectionStart;
                m_LastSelectionLength = SelectionLength;
                SelectionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Records the change for undo, moves bookmarks and line styles with the lines and tells the
        /// listeners the first changed line.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            string text = base.Text;
            int common = 0;
            while (common < text.Length && common < m_LastText.Length && text[common] == m_LastText[common])
            {
                common++;
            }
            int firstChanged = IndexToPoint(common).Y;
            if (m_Source != null)
            {
                m_Source.Changed(m_LastText, m_LastSelectionStart, firstChanged, LineStarts(text).Count - LineStarts(m_LastText).Count);
            }
            m_LastText = text;
            base.OnTextChanged(e);
            SourceStateChanged?.Invoke(this, new NotifyEventArgs(NotifyEventStates.ContentChanged, firstChanged));
            CheckSelectionChanged();
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            CheckSelectionChanged();
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            base.OnMouseUp(mevent);
            CheckSelectionChanged();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            return m_KeyList.Run(keyData) || base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion
    }
}
