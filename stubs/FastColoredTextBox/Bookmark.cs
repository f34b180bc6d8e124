// Stands in for FastColoredTextBox's Bookmark (FastColoredTextBoxNS.Bookmark): a marked line of a
// FastColoredTextBox that draws its mark into the margin rectangle of that line.
using System.Drawing;

namespace FastColoredTextBoxNS
{
    public class Bookmark
    {
        public Bookmark(FastColoredTextBox tb, string name, int lineIndex)
        {
            TB = tb;
            Name = name;
            LineIndex = lineIndex;
            Color = Color.PowderBlue;
        }

        public FastColoredTextBox TB { get; }

        public string Name { get; set; }

        public int LineIndex { get; set; }

        public Color Color { get; set; }

        /// <summary>
        /// Draws a bar at the left end of the line's rectangle.
        /// </summary>
        public virtual void Paint(Graphics gr, Rectangle lineRect)
        {
            using (var brush = new SolidBrush(Color))
            {
                gr.FillRectangle(brush, 0, lineRect.Top, 4, lineRect.Height);
            }
        }
    }
}
