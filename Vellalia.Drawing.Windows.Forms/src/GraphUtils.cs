/*
 * Draws color swatches for IColor values and compares brushes, pens and colors for equality.
 * DrawColorRectangle sends pen colors to DrawPenColorRectangle, which draws one horizontal line
 * through the rectangle's vertical middle. Every other color goes to DrawBrushColorRectangle,
 * which fills the rectangle with a solid or hatch brush. Both can add a black one-pixel border.
 * The Equals overloads and AreColorEqual are separate from the drawing path and share no state.
 */
#region

using System.Drawing;
using System.Drawing.Drawing2D;

#endregion

namespace Vellalia.Drawing.Windows.Forms
{
    /// <summary>
    ///     Provides some utility routines for drawing
    /// </summary>
    public static class GraphUtils
    {
        /// <summary>
        /// Inset at each end of the pen line. For X=10 and Width=20 the line runs from x=11 to
        /// x=28.
        /// </summary>
        private const int cstLinePadding = 1;

        /// <summary>
        ///     Draws a rectangle with any color
        /// </summary>
        /// <param name="graphicsSurface">Graphics</param>
        /// <param name="colorRect">Rectangle to draw</param>
        /// <param name="color">Can be Pen- or Brush-based color</param>
        /// <param name="drawBorder">Enable Border?</param>
        public static void DrawColorRectangle(Graphics graphicsSurface, Rectangle colorRect, IColor color,
            bool drawBorder)
        {
            // An IColor that is neither IPenColor nor IBrushColor gets a null hatch style and is
            // drawn as a solid fill.
            if (color is IPenColor pen)
            {
                DrawPenColorRectangle(graphicsSurface, colorRect, color.Color, drawBorder, pen.Style, pen.DashCap,
                    pen.Width);
            }
            else
            {
                DrawBrushColorRectangle(graphicsSurface, colorRect, color.Color, drawBorder,
                    (color is IBrushColor brushColor ? brushColor.Style : null));
            }
        }
        /// <summary>
        /// When a hatch style is given, the gaps between the hatch lines use the Window system
        /// color at the same alpha as the fill color. For example, a color with A=128 gets a
        /// background that also has A=128, so both parts fade together.
        /// </summary>
        public static void DrawBrushColorRectangle(Graphics graphics, Rectangle colorRect, Color color, bool drawBorder,
            HatchStyle? hatchStyle)
        {
            Brush brush;
            if (hatchStyle.HasValue)
                brush = new HatchBrush(hatchStyle.Value, color, Color.FromArgb(color.A, SystemColors.Window));
            else
                brush = new SolidBrush(color);
            // The fill is one pixel taller than colorRect, while the optional border uses
            // colorRect unchanged.
            graphics.FillRectangle(brush, colorRect.X, colorRect.Y, colorRect.Width, colorRect.Height + 1);
            if (drawBorder)
                graphics.DrawRectangle(Pens.Black, colorRect);
            // The brush is disposed only after both the fill and the border are drawn.
            brush.Dispose();
        }

        public static void DrawPenColorRectangle(Graphics graphics, Rectangle colorRect, Color color, bool drawBorder,
            DashStyle? dashStyle, DashCap? dashCap, float lineWidth)
        {
            using (Pen pen = new Pen(color, lineWidth))
            {
                pen.DashStyle = dashStyle ?? DashStyle.Solid;
                // Clamps the width so a thick line cannot spill past the rectangle's top and
                // bottom. A width of 8 in a rectangle 5 high becomes 5.
                if (lineWidth > colorRect.Height)
                    pen.Width = colorRect.Height;
                // set the pen line to the vertical middle, so we draw only one line of the original pen width (if it is too wide)
                float yPosition = colorRect.Y + colorRect.Height/2;
                // The middle is found by integer division, so Y=10 with Height=7 puts the line at
                // y=13.
                graphics.DrawLine(pen, colorRect.X + cstLinePadding, yPosition,
                    colorRect.X + colorRect.Width - cstLinePadding - 1.0f, yPosition);
            }
            // The border is drawn with the shared black pen after the colored pen has been
            // disposed.
            if (drawBorder)
                graphics.DrawRectangle(Pens.Black, colorRect);
        }

        public static void DrawSolidBrushColorRectangle(Graphics graphics, Rectangle colorRect, Color color,
            bool drawBorder)
        {
            DrawBrushColorRectangle(graphics, colorRect, color, drawBorder, null);
        }

        /// <summary>
        /// Two null arguments count as equal through the reference check. Brushes of different
        /// runtime types are never equal. A SolidBrush pair is compared by color, and a HatchBrush
        /// pair by both colors and the hatch style. Any other shared brush type throws
        /// NotSupportedException instead of returning a result.
        /// </summary>
        public static bool Equals(Brush brush1, Brush brush2)
        {
            // same instance?
            if (ReferenceEquals(brush1, brush2))
                return true;

            // same type?
            if (brush1.GetType() == brush2.GetType())
            {
                // both SolidBrush?
                if (brush1 is SolidBrush solidBrush)
                {
                    // The cast cannot fail here because both runtime types were just found to be
                    // equal.
                    var brush2SolidBrush = (SolidBrush) brush2;
                    return solidBrush.Color == brush2SolidBrush.Color;
                }
                // both HatchBrush?
                if (brush1 is HatchBrush)
                {
                    var brush1HatchBrush = (HatchBrush) brush1;
                    var brush2HatchBrush = (HatchBrush) brush2;
                    return (brush1HatchBrush.BackgroundColor == brush2HatchBrush.BackgroundColor) &&
                           (brush1HatchBrush.ForegroundColor == brush2HatchBrush.ForegroundColor) &&
                           (brush1HatchBrush.HatchStyle == brush2HatchBrush.HatchStyle);
                }
                // unsupported brush type
                throw new System.NotSupportedException(string.Format("BrushType \"{0}\" is not supported",
                    brush1.GetType()));
            }
            // different brush type: not equal
            return false;
        }

        /// <summary>
        /// Custom start and end caps match only when they are the same instances. Every other
        /// listed property must compare equal.
        /// </summary>
        public static bool Equals(Pen pen1, Pen pen2)
        {
            // same instance?
            return ReferenceEquals(pen1, pen2) ||
                (pen1.Alignment == pen2.Alignment) && (pen1.Color == pen2.Color) &&
                ReferenceEquals(pen1.CustomEndCap, pen2.CustomEndCap) &&
                ReferenceEquals(pen1.CustomStartCap, pen2.CustomStartCap) && (pen1.CompoundArray == pen2.CompoundArray) &&
                (pen1.DashCap == pen2.DashCap) && (pen1.DashOffset == pen2.DashOffset) &&
                (pen1.DashPattern == pen2.DashPattern) && (pen1.DashStyle == pen2.DashStyle) &&
                (pen1.EndCap == pen2.EndCap) && (pen1.LineJoin == pen2.LineJoin) && (pen1.MiterLimit == pen2.MiterLimit) &&
                (pen1.StartCap == pen2.StartCap) && (pen1.Width == pen2.Width);
        }

        /// <summary>
        /// Returns false if either argument is null, even when both are. RGB is always compared.
        /// Alpha and style are checked only when ignoreStyle is false. Two brush colors must also
        /// share a Style. Two pen colors must share Style and Width. A brush color paired with a
        /// pen color passes on RGB and alpha alone.
        /// </summary>
        internal static bool AreColorEqual(IColor color1, IColor color2, bool ignoreStyle)
        {
            // color not null
            if (color1 == null || color2 == null)
                return false;
            // check RGB
            if (color1.Color.R != color2.Color.R)
                return false;
            if (color1.Color.G != color2.Color.G)
                return false;
            if (color1.Color.B != color2.Color.B)
                return false;
            // optionally check style
            if (!ignoreStyle)
            {
                // check Alpha (transparency)
                if (color1.Color.A != color2.Color.A)
                    return false;

                // both IBrushColor?
                if (color1 is IBrushColor brushColor1 && color2 is IBrushColor brushColor2)
                {
                    // check style
                    return brushColor1.Style == brushColor2.Style;
                }
                // both IPenColor?
                if (color1 is IPenColor penColor1 && color2 is IPenColor penColor2)
                {
                    // check style
                    return penColor1.Style == penColor2.Style && penColor1.Width == penColor2.Width;
                }
            }
            // RGB and (optionally) style are equal
            return true;
        }
    }
}
