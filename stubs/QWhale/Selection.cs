// Stands in for QWhale's selection of an editor (SyntaxEdit.Selection): the selected text, the
// selection as a rectangle of (column, line) corners, and the clipboard.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QWhale.Editor
{
    /// <summary>
    /// Only stream selections (from one position to another) are made here.
    /// </summary>
    public enum SelectionType
    {
        Stream
    }

    public class Selection
    {
        private readonly SyntaxEdit m_Owner;

        internal Selection(SyntaxEdit owner)
        {
            m_Owner = owner;
        }

        /// <summary>
        /// Setting it replaces the selected text.
        /// </summary>
        public string SelectedText
        {
            get => m_Owner.Text.Substring(m_Owner.SelectionStart, m_Owner.SelectionLength);
            set => m_Owner.ReplaceRange(m_Owner.SelectionStart, m_Owner.SelectionLength, value);
        }

        public SelectionType SelectionType => SelectionType.Stream;

        /// <summary>
        /// The start position as location and the end position as its far corner.
        /// </summary>
        public Rectangle SelectionRect
        {
            get
            {
                Point start = m_Owner.IndexToPoint(m_Owner.SelectionStart);
                Point end = m_Owner.IndexToPoint(m_Owner.SelectionStart + m_Owner.SelectionLength);
                return new Rectangle(start.X, start.Y, end.X - start.X, end.Y - start.Y);
            }
        }

        public void SetSelection(SelectionType selectionType, Rectangle rect)
        {
            SetSelection(selectionType, rect.Location, new Point(rect.Right, rect.Bottom));
        }

        public void SetSelection(SelectionType selectionType, Point start, Point end)
        {
            int from = m_Owner.PointToIndex(start);
            int to = m_Owner.PointToIndex(end);
            m_Owner.Select(Math.Min(from, to), Math.Abs(to - from));
            m_Owner.CheckSelectionChanged();
        }

        public bool CanCopy()
        {
            return m_Owner.SelectionLength > 0;
        }

        public bool CanCut()
        {
            return CanCopy() && !m_Owner.ReadOnly;
        }

        public bool CanPaste()
        {
            return !m_Owner.ReadOnly && Clipboard.ContainsText();
        }

        public void Copy()
        {
            if (CanCopy())
            {
                Clipboard.SetText(SelectedText);
            }
        }

        public void Cut()
        {
            if (CanCut())
            {
                Copy();
                SelectedText = string.Empty;
            }
        }

        public void Paste()
        {
            if (CanPaste())
            {
                SelectedText = Clipboard.GetText();
            }
        }
    }
}
