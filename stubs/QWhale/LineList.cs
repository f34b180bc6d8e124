// Stands in for QWhale's line list of an editor's text (SyntaxEdit.Lines): the lines read from the
// text, clearing the text and removing a line.
using System.Collections.Generic;
using QWhale.Editor;

namespace QWhale.Syntax
{
    public class LineList
    {
        private readonly SyntaxEdit m_Owner;

        internal LineList(SyntaxEdit owner)
        {
            m_Owner = owner;
        }

        /// <summary>
        /// An empty text has one empty line.
        /// </summary>
        public int Count => SyntaxEdit.LineStarts(m_Owner.Text).Count;

        public string this[int index]
        {
            get
            {
                string text = m_Owner.Text;
                List<int> starts = SyntaxEdit.LineStarts(text);
                return text.Substring(starts[index], SyntaxEdit.LineEnd(text, starts, index) - starts[index]);
            }
        }

        /// <summary>
        /// Empties the text, as a new document.
        /// </summary>
        public void Clear()
        {
            m_Owner.Text = string.Empty;
        }

        /// <summary>
        /// Removes the line with its line break (the last line with the break before it).
        /// </summary>
        public void RemoveAt(int index)
        {
            string text = m_Owner.Text;
            List<int> starts = SyntaxEdit.LineStarts(text);
            int start = starts[index];
            int end = index + 1 < starts.Count ? starts[index + 1] : text.Length;
            if (index + 1 == starts.Count && index > 0)
            {
                start = SyntaxEdit.LineEnd(text, starts, index - 1);
            }
            m_Owner.ReplaceRange(start, end - start, string.Empty);
        }
    }
}
