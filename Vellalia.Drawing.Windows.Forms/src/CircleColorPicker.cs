/*
 * Shows a hue and saturation wheel beside a brightness bar and a preview strip, and turns mouse
 * picks into SelectedColor. The colour is held twice: as m_Hue, m_Saturation and m_Brightness,
 * which the mouse edits and OnPaint reads, and as m_SelectedColor, which FromHsb derives from
 * them. The SelectedColor setter works the other way and derives the three values from RGB. The
 * wheel bitmap is built at full brightness and cached until its width changes, and OnPaint darkens
 * it with a black ellipse. A left press decides whether the wheel or the bar is dragged, and
 * PickAt then changes only that part until the button comes up.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Vellalia.Drawing.Windows.Forms
{
    /// <summary>
    /// Colour wheel: the angle picks the hue and the distance from the centre the saturation; the
    /// bar on the right picks the brightness. A strip at the bottom previews SelectedColor with
    /// Transparency in the style chosen by ColorEditMode.
    /// </summary>
    public class CircleColorPicker : UserControl
    {
        /// <summary>
        /// Sizes are in pixels. They give the bar's width, the height kept below the wheel for the
        /// preview (the preview itself is Spacing shorter), and the gap around each part.
        /// </summary>
        private const int BarWidth = 16;
        private const int PreviewHeight = 24;
        private const int Spacing = 6;

        private Color m_SelectedColor = Color.Black;
        /// <summary>
        /// Hue is in degrees from 0 to 360, and saturation and brightness run from 0 to 1. They are
        /// kept apart from m_SelectedColor, so the wheel marker keeps its place when brightness is
        /// dragged to 0 and the colour turns black.
        /// </summary>
        private float m_Hue;
        private float m_Saturation;
        private float m_Brightness;
        /// <summary>
        /// This alpha is applied only to the preview. SelectedColor never carries it, and setting
        /// it raises no ColorChanged.
        /// </summary>
        private int m_Transparency = 255;
        private ColorEditMode m_ColorEditMode;
        private HatchStyle? m_HatchStyle;
        private DashStyle m_DashStyle;
        private DashCap? m_DashCap;
        private int m_LineWidth;
        /// <summary>
        /// Cached full-brightness wheel from GetWheel. It is disposed when it is rebuilt or when
        /// the control is disposed.
        /// </summary>
        private Bitmap m_Wheel;
        /// <summary>
        /// Which part the mouse went down on, so dragging keeps changing that part only.
        /// </summary>
        private bool m_DraggingWheel;
        private bool m_DraggingBar;

        public CircleColorPicker()
        {
            // Double buffering and painting only in WM_PAINT keep the wheel from flickering.
            // ResizeRedraw repaints on every resize, and that repaint is where GetWheel rebuilds
            // the bitmap at the new size.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        /// <summary>
        /// Raised whenever SelectedColor changes, by the user or by the setter.
        /// </summary>
        public event EventHandler ColorChanged;

        /// <summary>
        /// The colour without alpha; values that only differ in name count as the same colour.
        /// </summary>
        public Color SelectedColor
        {
            get { return m_SelectedColor; }
            set
            {
                // Comparing ToArgb ignores colour names, so an equal colour changes nothing, keeps
                // the current hue and raises no event.
                if (m_SelectedColor.ToArgb() != value.ToArgb())
                {
                    // RGB to HSV: brightness is the largest channel over 255, and saturation is
                    // the spread over the largest. For (255, 128, 0): max 255, min 0, saturation
                    // 1, brightness 1, and GetHue gives about 30 degrees.
                    int max = Math.Max(value.R, Math.Max(value.G, value.B));
                    int min = Math.Min(value.R, Math.Min(value.G, value.B));
                    m_Hue = value.GetHue();
                    // A max of 0 is black, where the spread would divide by zero, so saturation is
                    // set to 0.
                    m_Saturation = max == 0 ? 0 : (max - min) / (float)max;
                    m_Brightness = max / 255f;
                    SetSelectedColor(value);
                }
            }
        }

        /// <summary>
        /// The display-only options below store any value without a check, repaint, and raise no
        /// event.
        /// </summary>
        public int Transparency
        {
            get { return m_Transparency; }
            set { m_Transparency = value; Invalidate(); }
        }

        public ColorEditMode ColorEditMode
        {
            get { return m_ColorEditMode; }
            set { m_ColorEditMode = value; Invalidate(); }
        }

        public HatchStyle? HatchStyle
        {
            get { return m_HatchStyle; }
            set { m_HatchStyle = value; Invalidate(); }
        }

        public DashStyle DashStyle
        {
            get { return m_DashStyle; }
            set { m_DashStyle = value; Invalidate(); }
        }

        public DashCap? DashCap
        {
            get { return m_DashCap; }
            set { m_DashCap = value; Invalidate(); }
        }

        public int LineWidth
        {
            get { return m_LineWidth; }
            set { m_LineWidth = value; Invalidate(); }
        }

        private Rectangle WheelBounds
        {
            get
            {
                // The wheel is the largest square that fits left of the bar and above the preview,
                // with Spacing around it. Its size is held at least 1, so a tiny control still
                // gets a valid bitmap. For a 200 by 180 client: min(200 - 16 - 12, 180 - 24 - 12)
                // = min(172, 144) = 144.
                int size = Math.Max(1, Math.Min(ClientSize.Width - BarWidth - 2 * Spacing, ClientSize.Height - PreviewHeight - 2 * Spacing));
                return new Rectangle(Spacing, Spacing, size, size);
            }
        }

        private Rectangle BarBounds
        {
            get
            {
                Rectangle wheel = WheelBounds;
                // The bar sits Spacing right of the wheel and has the wheel's height, so its
                // brightness scale spans the same rows.
                return new Rectangle(wheel.Right + Spacing, wheel.Top, BarWidth, wheel.Height);
            }
        }

        private Rectangle PreviewBounds
        {
            get
            {
                Rectangle wheel = WheelBounds;
                // The preview spans from the wheel's left edge to the bar's right edge. Its height
                // is PreviewHeight less Spacing, so the bottom margin equals the others.
                return new Rectangle(wheel.Left, wheel.Bottom + Spacing, BarBounds.Right - wheel.Left, PreviewHeight - Spacing);
            }
        }

        /// <summary>
        /// Both the setter and PickAt end here. It repaints first and then raises ColorChanged. It
        /// does not compare colours, so the callers check for a change first.
        /// </summary>
        private void SetSelectedColor(Color color)
        {
            m_SelectedColor = color;
            Invalidate();
            ColorChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// HSV to RGB; hue in degrees, saturation and brightness from 0 to 1.
        /// </summary>
        private static Color FromHsb(float hue, float saturation, float brightness)
        {
            // h is the hue in sixths of the circle, chroma is the top channel above the floor m,
            // and x is the middle channel within the sector. For hue 30, saturation 1, brightness
            // 1: chroma 1, h 0.5, x 0.5, and sector 0 gives r 1, g 0.5, b 0. With m 0 this rounds
            // to (255, 128, 0).
            float chroma = brightness * saturation;
            // The remainder maps a hue of exactly 360 back to sector 0.
            float h = (hue % 360) / 60f;
            float x = chroma * (1 - Math.Abs(h % 2 - 1));
            float r = 0, g = 0, b = 0;
            switch ((int)h)
            {
                case 0: r = chroma; g = x; break;
                case 1: r = x; g = chroma; break;
                case 2: g = chroma; b = x; break;
                case 3: g = x; b = chroma; break;
                case 4: r = x; b = chroma; break;
                // The default case covers sector 5, the hues from 300 to under 360 degrees.
                default: r = chroma; b = x; break;
            }
            // m lifts all three channels so that the largest one equals the brightness.
            float m = brightness - chroma;
            return Color.FromArgb((int)Math.Round((r + m) * 255), (int)Math.Round((g + m) * 255), (int)Math.Round((b + m) * 255));
        }

        /// <summary>
        /// Hue (degrees) and saturation of a point relative to the wheel; saturation above 1 lies
        /// outside the wheel.
        /// </summary>
        private void GetHueAndSaturation(Point point, out float hue, out float saturation)
        {
            Rectangle wheel = WheelBounds;
            float radius = wheel.Width / 2f;
            // dy is flipped so that y grows upward. Atan2 then measures angles counter-clockwise
            // from the right, which puts hue 0 at the right and hue 90 at the top.
            float dx = point.X - (wheel.Left + radius);
            float dy = (wheel.Top + radius) - point.Y;
            hue = (float)(Math.Atan2(dy, dx) * 180 / Math.PI);
            // Atan2 gives -180 to 180 degrees, so angles below the horizontal are moved into the
            // 180 to 360 range.
            if (hue < 0)
            {
                hue += 360;
            }
            // Distance over radius gives 0 at the centre and 1 on the rim. A point 1.5 radii away
            // gives 1.5, which callers use to tell an outside point from one on the wheel.
            saturation = (float)Math.Sqrt(dx * dx + dy * dy) / radius;
        }

        /// <summary>
        /// The wheel at full brightness, built again when its size changes.
        /// </summary>
        private Bitmap GetWheel()
        {
            Rectangle wheel = WheelBounds;
            // Only the width is compared, since the wheel is always square.
            if (m_Wheel == null || m_Wheel.Width != wheel.Width)
            {
                m_Wheel?.Dispose();
                m_Wheel = new Bitmap(wheel.Width, wheel.Height);
                for (int y = 0; y < wheel.Height; y++)
                {
                    for (int x = 0; x < wheel.Width; x++)
                    {
                        GetHueAndSaturation(new Point(wheel.Left + x, wheel.Top + y), out float hue, out float saturation);
                        // Corner pixels beyond the circle are never set and stay transparent in
                        // the new bitmap, so the background shows through.
                        if (saturation <= 1)
                        {
                            m_Wheel.SetPixel(x, y, FromHsb(hue, saturation, 1));
                        }
                    }
                }
            }
            return m_Wheel;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle wheel = WheelBounds;
            Rectangle bar = BarBounds;

            e.Graphics.DrawImage(GetWheel(), wheel.Location);
            // Darkens the wheel to the chosen brightness, so it shows the colours of the bar's level.
            using (var shade = new SolidBrush(Color.FromArgb((int)((1 - m_Brightness) * 255), Color.Black)))
            {
                e.Graphics.FillEllipse(shade, wheel);
            }

            // The bar fades from the current hue and saturation at full brightness at the top to
            // black at the bottom, the same scale PickAt reads from its height.
            using (var barBrush = new LinearGradientBrush(bar, FromHsb(m_Hue, m_Saturation, 1), Color.Black, LinearGradientMode.Vertical))
            {
                e.Graphics.FillRectangle(barBrush, bar);
            }
            e.Graphics.DrawRectangle(Pens.Black, bar);

            // Markers: a circle at the chosen hue and saturation, a line at the chosen brightness.
            float radius = wheel.Width / 2f;
            // This is the inverse of GetHueAndSaturation. The sine is subtracted because screen y
            // grows downward.
            double angle = m_Hue * Math.PI / 180;
            float markerX = wheel.Left + radius + (float)(Math.Cos(angle) * m_Saturation * radius);
            float markerY = wheel.Top + radius - (float)(Math.Sin(angle) * m_Saturation * radius);
            // The pen turns white on dark colours so that both markers stay visible.
            Pen markerPen = m_Brightness > 0.5f ? Pens.Black : Pens.White;
            e.Graphics.DrawEllipse(markerPen, markerX - 4, markerY - 4, 8, 8);
            // Brightness 1 puts the line at the bar's top and 0 at its bottom. At 0.75 on a 144
            // pixel bar the line is 36 pixels down.
            int barY = bar.Top + (int)((1 - m_Brightness) * bar.Height);
            e.Graphics.DrawLine(markerPen, bar.Left, barY, bar.Right, barY);

            Rectangle preview = PreviewBounds;
            // Transparency is combined with the colour only for drawing. Any mode other than pen
            // or brush gets a plain solid fill.
            Color color = Color.FromArgb(Transparency, SelectedColor);
            if (ColorEditMode == ColorEditMode.EditPen)
            {
                GraphUtils.DrawPenColorRectangle(e.Graphics, preview, color, true, DashStyle, DashCap, LineWidth);
            }
            else if (ColorEditMode == ColorEditMode.EditBrush)
            {
                GraphUtils.DrawBrushColorRectangle(e.Graphics, preview, color, true, HatchStyle);
            }
            else
            {
                GraphUtils.DrawSolidBrushColorRectangle(e.Graphics, preview, color, true);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                GetHueAndSaturation(e.Location, out float hue, out float saturation);
                // The flags are fixed at the press, so a drag that wanders off the wheel keeps
                // editing hue and saturation. A press on the preview or the margins sets neither
                // flag and does nothing.
                m_DraggingWheel = saturation <= 1;
                m_DraggingBar = BarBounds.Contains(e.Location);
                PickAt(e.Location);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.Button == MouseButtons.Left)
            {
                // Moves without a prior press on the wheel or the bar make PickAt return at once.
                PickAt(e.Location);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            m_DraggingWheel = false;
            m_DraggingBar = false;
        }

        /// <summary>
        /// Points dragged past the wheel's rim or the bar's ends are held at the edge.
        /// </summary>
        private void PickAt(Point point)
        {
            if (m_DraggingWheel)
            {
                GetHueAndSaturation(point, out m_Hue, out m_Saturation);
                // Clamping to 1 holds the pick on the rim while the angle still follows the mouse.
                m_Saturation = Math.Min(1, m_Saturation);
            }
            else if (m_DraggingBar)
            {
                Rectangle bar = BarBounds;
                // The offset from the bar's top is clamped to the range 0 to height. For a 144
                // pixel bar, a point 36 pixels down gives 0.75, and any point above the bar gives
                // 1.
                m_Brightness = 1 - Math.Max(0, Math.Min(bar.Height, point.Y - bar.Top)) / (float)bar.Height;
            }
            else
            {
                return;
            }

            Color color = FromHsb(m_Hue, m_Saturation, m_Brightness);
            // An unchanged RGB value, such as a hue drag at brightness 0 where every hue is black,
            // still repaints so the markers move, but it raises no ColorChanged.
            if (color.ToArgb() != m_SelectedColor.ToArgb())
            {
                SetSelectedColor(color);
            }
            else
            {
                Invalidate();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The cached bitmap is released only on explicit disposal.
                m_Wheel?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
