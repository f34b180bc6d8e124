// Stands in for QWhale's text source of an editor (SyntaxEdit.Source): read-only flag, caret moves,
// inserts, undo and redo (whole-text snapshots), bookmarks and the line styles set on lines.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace QWhale.Editor
{
    public interface IBookMark
    {
        /// <summary>
        /// The bookmark's number.
        /// </summary>
        int Index { get; }

        int Line { get; }
    }

    public class TextSource
    {
        private readonly SyntaxEdit m_Owner;
        private readonly Stack<KeyValuePair<string, int>> m_UndoStack = new Stack<KeyValuePair<string, int>>();
        private readonly Stack<KeyValuePair<string, int>> m_RedoStack = new Stack<KeyValuePair<string, int>>();
        private readonly BookMarks m_BookMarks = new BookMarks();
        private readonly LineStyleList m_LineStyles = new LineStyleList();
        private bool m_Restoring;
        private int m_UpdateCount;

        internal TextSource(SyntaxEdit owner)
        {
            m_Owner = owner;
        }

        public bool Readonly
        {
            get => m_Owner.ReadOnly;
            set => m_Owner.ReadOnly = value;
        }

        public BookMarks BookMarks => m_BookMarks;

        public LineStyleList LineStyles => m_LineStyles;

        public void MoveTo(int x, int y)
        {
            m_Owner.MoveTo(new Point(x, y));
        }

        public void MoveTo(Point position)
        {
            m_Owner.MoveTo(position);
        }

        /// <summary>
        /// Inserts the text at the caret and puts the caret after it.
        /// </summary>
        public void Insert(string text)
        {
            m_Owner.ReplaceRange(m_Owner.SelectionStart, 0, text);
        }

        public void NewLine()
        {
            Insert("\r\n");
        }

        public bool CanUndo()
        {
            return m_UndoStack.Count > 0;
        }

        public bool CanRedo()
        {
            return m_RedoStack.Count > 0;
        }

        public void Undo()
        {
            if (CanUndo())
            {
                Restore(m_UndoStack.Pop(), m_RedoStack);
            }
        }

        public void Redo()
        {
            if (CanRedo())
            {
                Restore(m_RedoStack.Pop(), m_UndoStack);
            }
        }

        public void BeginUpdate()
        {
            m_UpdateCount++;
        }

        /// <summary>
        /// Repaints once the outermost update ends.
        /// </summary>
        public void EndUpdate()
        {
            if (--m_UpdateCount == 0)
            {
                m_Owner.Invalidate();
            }
        }

        internal void ClearUndo()
        {
            m_UndoStack.Clear();
            m_RedoStack.Clear();
        }

        /// <summary>
        /// Keeps the text before an edit for undo (an edit drops what could be redone), and moves the
        /// bookmarks and line styles below the first changed line by the number of lines added or removed.
        /// </summary>
        internal void Changed(string oldText, int oldCaret, int firstChanged, int addedLines)
        {
            if (!m_Restoring)
            {
                m_UndoStack.Push(new KeyValuePair<string, int>(oldText, oldCaret));
                m_RedoStack.Clear();
            }
            m_BookMarks.LinesChanged(firstChanged, addedLines);
            m_LineStyles.LinesChanged(firstChanged, addedLines);
        }

        private void Restore(KeyValuePair<string, int> state, Stack<KeyValuePair<string, int>> opposite)
        {
            opposite.Push(new KeyValuePair<string, int>(m_Owner.Text, m_Owner.SelectionStart));
            m_Restoring = true;
            try
            {
                m_Owner.ReplaceRange(0, m_Owner.Text.Length, state.Key);
            }
            finally
            {
                m_Restoring = false;
            }
            m_Owner.Select(Math.Min(state.Value, m_Owner.Text.Length), 0);
            m_Owner.CheckSelectionChanged();
        }

        /// <summary>
        /// Moves the line numbers below firstChanged; those in removed lines are dropped.
        /// </summary>
        internal static void MoveLines<T>(List<T> items, Func<T, int> line, Action<T, int> setLine, int firstChanged, int addedLines)
        {
            if (addedLines == 0)
            {
                return;
            }
            items.RemoveAll(item => addedLines < 0 && line(item) > firstChanged && line(item) <= firstChanged - addedLines);
            foreach (T item in items)
            {
                if (line(item) > firstChanged)
                {
                    setLine(item, line(item) + addedLines);
                }
            }
        }
    }

    public class BookMarks
    {
        private readonly List<BookMark> m_Items = new List<BookMark>();

        /// <summary>
        /// The bookmark with the given number, or null.
        /// </summary>
        public IBookMark this[int index] => m_Items.Find(item => item.Index == index);

        /// <summary>
        /// The number of the bookmark on the line, or -1.
        /// </summary>
        public int GetBookMark(int line)
        {
            BookMark bookMark = m_Items.Find(item => item.Line == line);
            return bookMark != null ? bookMark.Index : -1;
        }

        public void SetBookMark(int line, int index)
        {
            ClearBookMark(index);
            m_Items.Add(new BookMark(index, line));
        }

        public void ClearBookMark(int index)
        {
            m_Items.RemoveAll(item => item.Index == index);
        }

        public void ClearAllBookMarks()
        {
            m_Items.Clear();
        }

        /// <summary>
        /// The start of the line that holds the bookmark with the given number.
        /// </summary>
        public bool FindBookMark(int index, out Point position)
        {
            IBookMark bookMark = this[index];
            position = bookMark != null ? new Point(0, bookMark.Line) : Point.Empty;
            return bookMark != null;
        }

        internal void LinesChanged(int firstChanged, int addedLines)
        {
            TextSource.MoveLines(m_Items, item => item.Line, (item, line) => item.Line = line, firstChanged, addedLines);
        }

        private class BookMark : IBookMark
        {
            public BookMark(int index, int line)
            {
                Index = index;
                Line = line;
            }

            public int Index { get; }

            public int Line { get; set; }
        }
    }

    /// <summary>
    /// The line style (an index into the editor's LineStyles) set on each line.
    /// </summary>
    public class LineStyleList
    {
        private readonly List<LineStyle> m_Items = new List<LineStyle>();

        public void SetLineStyle(int line, int style)
        {
            m_Items.RemoveAll(item => item.Line == line);
            m_Items.Add(new LineStyle { Line = line, Style = style });
        }

        public void Clear()
        {
            m_Items.Clear();
        }

        internal void LinesChanged(int firstChanged, int addedLines)
        {
            TextSource.MoveLines(m_Items, item => item.Line, (item, line) => item.Line = line, firstChanged, addedLines);
        }

        private class LineStyle
        {
            public int Line { get; set; }

            public int Style { get; set; }
        }
    }

    /// <summary>
    /// The named line styles of the editor. The TextBox cannot paint a line in its own colours, so only
    /// the names are kept.
    /// </summary>
    public class LineStyles
    {
        private readonly List<string> m_Names = new List<string>();

        public void AddLineStyle(string name, Color foreColor, Color backColor, Color borderColor, int imageIndex, LineStyleOptions options)
        {
            m_Names.Add(name);
        }

        public int IndexOfName(string name)
        {
            return m_Names.IndexOf(name);
        }
    }

    public enum LineStyleOptions
    {
        TextContent
    }
}
