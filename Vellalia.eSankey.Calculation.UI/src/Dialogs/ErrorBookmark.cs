/*
 * Draws line bookmarks in a FastColoredTextBox margin as filled, outlined circles. EscBookmark
 * does all the painting, and the three subclasses only set the Color it paints with: red for
 * errors, yellow for warnings and blue for info.
 */
using System;
using System.Drawing;
using FastColoredTextBoxNS;

namespace Vellalia.eSankey.Calculation.UI.Dialogs
{
    public class EscBookmark : Bookmark
    {
        public EscBookmark(FastColoredTextBox tb, string name, int lineIndex)
            : base(tb, name, lineIndex)
        {
        }

        public override void Paint(Graphics gr, Rectangle lineRect)
        {
            int marign = 3;
            // The circle fills the character height minus a 3-pixel margin above and below. For
            // example, a CharHeight of 16 gives a diameter of 10.
            int diameter = TB.CharHeight - marign * 2;
            // The circle is centred in half the margin width left of the text, less 8 pixels, and
            // clamped at 0. For example, lineRect.X 40 and diameter 10 give (32 / 2) - 5 = 11.
            int x = Math.Max(0, (lineRect.X - 8) / 2 - diameter / 2);

            // The circle is filled first and then outlined in the same color, so its edge is drawn
            // over the fill.
            using (var brush = new SolidBrush(Color))
                gr.FillEllipse(brush, x, lineRect.Top + marign, diameter, diameter);
            using (var pen = new Pen(Color))
                gr.DrawEllipse(pen, x, lineRect.Top + marign, diameter, diameter);
        }
    }

    public class ErrorBookmark : EscBookmark
    {
        public ErrorBookmark(FastColoredTextBox tb, string name, int lineIndex)
            : base(tb, name, lineIndex)
        {
            Color = Color.FromArgb(220, 0, 0);
        }
    }

    public class WarningBookmark : EscBookmark
    {
        public WarningBookmark(FastColoredTextBox tb, string name, int lineIndex)
            : base(tb, name, lineIndex)
        {
            Color = Color.FromArgb(225, 204, 0);
        }
    }

    public class InfoBookmark : EscBookmark
    {
        public InfoBookmark(FastColoredTextBox tb, string name, int lineIndex)
            : base(tb, name, lineIndex)
        {
            Color = Color.FromArgb(27, 161, 226);
        }
    }
}
