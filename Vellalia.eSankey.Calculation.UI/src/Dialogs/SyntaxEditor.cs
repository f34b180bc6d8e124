/*
 * Wraps a FastColoredTextBox with a painted margin panel docked to its left. Error and warning
 * marks are kept in the text box's Bookmarks. The margin draws a mark beside each bookmarked line
 * and repaints after text, key, mouse and wheel events, since lines may have moved. On a mouse
 * move over the margin, the Name of the bookmark on that line becomes the margin's tooltip.
 * Callers fill Variables, but the context menu offers them only after RefreshAutocompleteMenu
 * runs. GetLine counts lines from 1, while the bookmark methods take a 0-based index.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FastColoredTextBoxNS;

namespace Vellalia.eSankey.Calculation.UI.Dialogs
{
    /// <summary>
    /// Editor for the functions of a specification: the text, a margin that marks lines with
    /// errors and warnings (the message shows when the mouse rests on the mark), and a context
    /// menu to cut, copy, paste and insert the variables the specification offers.
    /// </summary>
    public class SyntaxEditor : UserControl
    {
        /// <summary>
        /// Width of the margin in pixels. It is also part of the x offset of the rectangle handed
        /// to each bookmark.
        /// </summary>
        private const int MarginWidth = 20;
        private readonly FastColoredTextBox m_TextBox;
        private readonly Panel m_Margin;
        private readonly ToolTip m_ToolTip = new ToolTip();
        private readonly ToolStripMenuItem m_InsertVariableItem;

        public SyntaxEditor()
        {
            m_TextBox = new FastColoredTextBox
            {
                Dock = DockStyle.Fill,
                Font = new Font(FontFamily.GenericMonospace, 9F),
                CommentPrefix = "#",
                Name = "textBox"
            };
            m_Margin = new Panel { Dock = DockStyle.Left, Width = MarginWidth, BackColor = SystemColors.Control };
            m_Margin.Paint += Margin_Paint;
            m_Margin.MouseMove += Margin_MouseMove;
            // The margin is a separate control and does not repaint when the text scrolls or
            // changes. Each of these events therefore invalidates it, so the marks follow their
            // lines.
            m_TextBox.TextChanged += (sender, args) => m_Margin.Invalidate();
            m_TextBox.KeyUp += (sender, args) => m_Margin.Invalidate();
            m_TextBox.MouseUp += (sender, args) => m_Margin.Invalidate();
            m_TextBox.MouseWheel += (sender, args) => m_Margin.Invalidate();

            m_InsertVariableItem = new ToolStripMenuItem("Insert Variable");
            var menu = new ContextMenuStrip();
            menu.Items.Add("Cut", null, (sender, args) => Cut());
            menu.Items.Add("Copy", null, (sender, args) => Copy());
            menu.Items.Add("Paste", null, (sender, args) => Paste());
            menu.Items.Add(new ToolStripSeparator());
            menu.Items.Add(m_InsertVariableItem);
            m_TextBox.ContextMenuStrip = menu;

            // The text box is added first, so the margin docks Left and the text box fills the
            // remaining width.
            Controls.Add(m_TextBox);
            Controls.Add(m_Margin);
        }

        public string Code
        {
            get => m_TextBox.Text;
            // Null is stored as an empty string.
            set => m_TextBox.Text = value ?? string.Empty;
        }

        public BorderStyle EditorBorderStyle
        {
            get => m_TextBox.BorderStyle;
            set => m_TextBox.BorderStyle = value;
        }

        public int LinesCount => m_TextBox.LinesCount;

        public List<VariableInfo> Variables { get; } = new List<VariableInfo>();

        /// <summary>
        /// The text of a line; lines count from 1.
        /// </summary>
        public string GetLine(int lineNumber)
        {
            return m_TextBox.GetLineText(lineNumber - 1);
        }

        public void BookmarksClear()
        {
            m_TextBox.Bookmarks.Clear();
            m_Margin.Invalidate();
        }

        /// <summary>
        /// Marks the line (counted from 0) as having an error.
        /// </summary>
        public void BookmarkError(int lineIndex, string message)
        {
            // Invalidating the margin shows the new mark at once instead of at the next scroll or
            // key press.
            m_TextBox.Bookmarks.Add(new ErrorBookmark(m_TextBox, message, lineIndex));
            m_Margin.Invalidate();
        }

        public void BookmarkWarning(int lineIndex, string message)
        {
            m_TextBox.Bookmarks.Add(new WarningBookmark(m_TextBox, message, lineIndex));
            m_Margin.Invalidate();
        }

        /// <summary>
        /// Offers the current Variables for insertion at the caret.
        /// </summary>
        public void RefreshAutocompleteMenu()
        {
            m_InsertVariableItem.DropDownItems.Clear();
            // Sorted by name, ignoring case, so "b", "A", "c" appear as A, b, c. Each menu item
            // replaces the current selection, or inserts at the caret, with that name.
            foreach (var variable in Variables.OrderBy(v => v.Name, StringComparer.CurrentCultureIgnoreCase))
            {
                // Each handler captures its own copy of the name, so each menu item inserts its
                // own variable.
                var name = variable.Name;
                m_InsertVariableItem.DropDownItems.Add(name, null, (sender, args) => m_TextBox.SelectedText = name);
            }
            // With no variables the submenu stays visible but disabled.
            m_InsertVariableItem.Enabled = m_InsertVariableItem.DropDownItems.Count > 0;
        }

        public void SetFocus()
        {
            m_TextBox.Focus();
        }

        public void Cut()
        {
            m_TextBox.Cut();
        }

        public void Copy()
        {
            m_TextBox.Copy();
        }

        public void Paste()
        {
            m_TextBox.Paste();
        }

        private Rectangle GetLineRectangle(int lineIndex)
        {
            // A line the text box cannot map gives a negative index. The empty rectangle returned
            // then makes both painting and hovering skip that bookmark.
            var charIndex = m_TextBox.GetFirstCharIndexFromLine(lineIndex);
            if (charIndex < 0)
            {
                return Rectangle.Empty;
            }
            var top = m_TextBox.GetPositionFromCharIndex(charIndex).Y;
            // Painting and hit testing share this rectangle, so a tooltip appears exactly where a
            // mark is drawn. Its top is the line's Y in the text box, and its height is one
            // character line.
            return new Rectangle(MarginWidth + 8, top, m_TextBox.Width, m_TextBox.CharHeight);
        }

        private void Margin_Paint(object sender, PaintEventArgs e)
        {
            foreach (var bookmark in m_TextBox.Bookmarks)
            {
                var rectangle = GetLineRectangle(bookmark.LineIndex);
                if (!rectangle.IsEmpty)
                {
                    // The bookmark draws itself inside the line's rectangle on the margin's
                    // graphics.
                    bookmark.Paint(e.Graphics, rectangle);
                }
            }
        }

        private void Margin_MouseMove(object sender, MouseEventArgs e)
        {
            // The first bookmark whose line spans the pointer's Y wins. With two marks on one
            // line, the one added first supplies the tooltip.
            var bookmark = m_TextBox.Bookmarks.FirstOrDefault(b =>
            {
                var rectangle = GetLineRectangle(b.LineIndex);
                return !rectangle.IsEmpty && e.Y >= rectangle.Top && e.Y < rectangle.Bottom;
            });
            // Off any mark the text is empty, which clears the tooltip.
            var text = bookmark?.Name ?? string.Empty;
            // The tooltip is only reset when its text changes, so moving within one line does not
            // restart it on every mouse move.
            if (m_ToolTip.GetToolTip(m_Margin) != text)
            {
                m_ToolTip.SetToolTip(m_Margin, text);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The ToolTip is not a child control, so it is not disposed with the other
                // controls and is disposed here.
                m_ToolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
