// Stands in for FastColoredTextBox's editor control (FastColoredTextBoxNS.FastColoredTextBox), built on a
// WinForms TextBox: the text, the look and bracket settings, the bookmarks and the ToolTipNeeded event.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FastColoredTextBoxNS
{
    public enum Language
    {
        Custom,
        JS
    }

    public enum BracketsHighlightStrategy
    {
        Strategy1,
        Strategy2
    }

    public class ToolTipNeededEventArgs : EventArgs
    {
        public ToolTipNeededEventArgs(string hoveredWord)
        {
            HoveredWord = hoveredWord;
        }

        public string HoveredWord { get; }

        public string ToolTipText { get; set; }
    }

    /// <summary>
    /// Derives from a WinForms TextBox, so the text, selection and painting are the TextBox's own,
    /// while FastColoredTextBox derives from UserControl and draws its text itself.
    /// </summary>
    public class FastColoredTextBox : TextBox, ISupportInitialize
    {
        private readonly ToolTip m_ToolTip = new ToolTip();
        private int m_CharHeight;

        public FastColoredTextBox()
        {
            Multiline = true;
            ScrollBars = ScrollBars.Both;
            WordWrap = false;
            AcceptsTab = true;
        }

        public event EventHandler<ToolTipNeededEventArgs> ToolTipNeeded;

        public List<Bookmark> Bookmarks { get; } = new List<Bookmark>();

        /// <summary>
        /// These settings are only stored and nothing in this stub reads them, while in
        /// FastColoredTextBox they change drawing and editing.
        /// </summary>
        public bool AllowMacroRecording { get; set; }
        public char[] AutoCompleteBracketsList { get; set; }
        public bool AutoIndent { get; set; }
        public bool AutoIndentExistingLines { get; set; }
        public Size AutoScrollMinSize { get; set; }
        public Brush BackBrush { get; set; }
        public BracketsHighlightStrategy BracketsHighlightStrategy { get; set; }
        public int CharWidth { get; set; }
        public string CommentPrefix { get; set; }
        public Color DisabledColor { get; set; }
        public bool IsReplaceMode { get; set; }
        public Language Language { get; set; }
        public char LeftBracket { get; set; }
        public char LeftBracket2 { get; set; }
        public char RightBracket { get; set; }
        public char RightBracket2 { get; set; }
        public Padding Paddings { get; set; }
        public Color SelectionColor { get; set; }
        public bool ShowLineNumbers { get; set; }
        public int Zoom { get; set; } = 100;

        /// <summary>
        /// Height of a line of text; the font's height unless set.
        /// </summary>
        public int CharHeight
        {
            get => m_CharHeight > 0 ? m_CharHeight : Font.Height;
            set => m_CharHeight = value;
        }

        public bool ShowScrollBars
        {
            get => ScrollBars != ScrollBars.None;
            set => ScrollBars = value ? ScrollBars.Both : ScrollBars.None;
        }

        /// <summary>
        /// Empty text gives 0 here, since TextBox.Lines is then empty; FastColoredTextBox always
        /// keeps at least one line.
        /// </summary>
        public int LinesCount => Lines.Length;

        /// <summary>
        /// An index out of range gives an empty string here; FastColoredTextBox throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public string GetLineText(int index)
        {
            var lines = Lines;
            return index >= 0 && index < lines.Length ? lines[index] : string.Empty;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>
        /// Asks the owner for the tool tip of the word under the mouse and shows it.
        /// </summary>
        protected override void OnMouseHover(EventArgs e)
        {
            base.OnMouseHover(e);
            var handler = ToolTipNeeded;
            if (handler == null)
            {
                return;
            }
            var args = new ToolTipNeededEventArgs(WordAt(PointToClient(Cursor.Position)));
            handler(this, args);
            if (!string.IsNullOrEmpty(args.ToolTipText))
            {
                m_ToolTip.Show(args.ToolTipText, this, PointToClient(Cursor.Position), 3000);
            }
        }

        private string WordAt(Point point)
        {
            var index = GetCharIndexFromPosition(point);
            var text = Text;
            if (index < 0 || index >= text.Length)
            {
                return string.Empty;
            }
            var start = index;
            while (start > 0 && char.IsLetterOrDigit(text[start - 1]))
            {
                start--;
            }
            var end = index;
            while (end < text.Length && char.IsLetterOrDigit(text[end]))
            {
                end++;
            }
            return text.Substring(start, end - start);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_ToolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
