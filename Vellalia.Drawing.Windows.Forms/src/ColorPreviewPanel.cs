/*
 * Paints a preview of a color as a brush, a pen or a solid fill, chosen by ColorEditMode, by
 * passing the color and the style settings to GraphUtils. Each property setter stores its value
 * and invalidates the panel, so the next OnPaint redraws with the current settings. A disabled
 * panel is filled light gray instead of showing the color. An unrecognised edit mode throws while
 * painting.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Vellalia.Common.Core.Drawing;

namespace Vellalia.Drawing.Windows.Forms
{
    public class ColorPreviewPanel : Panel
    {
        /// <summary>
        /// Nullable and passed to the brush drawing helper unchanged, including when it is null.
        /// </summary>
        private HatchStyle? m_HatchStyle;
        private DashStyle m_DashStyle;
        private DashCap? m_DashCap;
        private Color m_Color;
        private ColorEditMode m_ColorEditMode;
        private int m_LineWidth;

        public HatchStyle? HatchStyle
        {
            get { return m_HatchStyle; }
            set
            {
                // Setters compare before storing, so assigning an unchanged value causes no
                // repaint.
                if (m_HatchStyle != value)
                {
                    m_HatchStyle = value;
                    this.Invalidate();
                }
            }
        }

        public DashStyle DashStyle
        {
            get { return m_DashStyle; }
            set
            {
                if (m_DashStyle != value)
                {
                    m_DashStyle = value;
                    this.Invalidate();
                }
            }
        }

        public DashCap? DashCap
        {
            get { return m_DashCap; }
            set
            {
                if (m_DashCap != value)
                {
                    m_DashCap = value;
                    this.Invalidate();
                }
            }
        }

        public Color Color
        {
            get { return m_Color; }
            set
            {
                if (m_Color != value)
                {
                    m_Color = value;
                    this.Invalidate();
                }
            }
        }

        public ColorEditMode ColorEditMode
        {
            get { return m_ColorEditMode; }
            set
            {
                if (m_ColorEditMode != value)
                {
                    m_ColorEditMode = value;
                    this.Invalidate();
                }
            }
        }

        public int LineWidth
        {
            get { return m_LineWidth; }
            set
            {
                // Unlike the other setters, LineWidth invalidates even when the value is
                // unchanged.
                m_LineWidth = value;
                this.Invalidate();
            }
        }

        #region Drawing

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
                        
            // The rectangle starts one pixel above the top and is one pixel smaller in each
            // dimension; a 100 x 30 panel gives (0, -1, 99, 29).
            Rectangle recPanel = new Rectangle(0, -1, this.Width - 1, this.Height - 1);

            if (!Enabled)
            {
                // Color here binds to the System.Drawing.Color type, not to the Color property,
                // under C#'s rule for a member named like its type.
                using (Brush brush = new SolidBrush(Color.LightGray))
                {
                    e.Graphics.FillRectangle(brush, recPanel);
                }
            }
            else
            {
                if (ColorEditMode == ColorEditMode.EditBrush)
                {
                    GraphUtils.DrawBrushColorRectangle(e.Graphics, recPanel, Color, false, HatchStyle);
                }
                else if (ColorEditMode == ColorEditMode.EditPen)
                {
                    // Pen mode narrows the rectangle by one more pixel, so the 99 pixel width in
                    // the example becomes 98.
                    recPanel = new Rectangle(recPanel.Location, new Size(recPanel.Width - 1, recPanel.Height));
                    GraphUtils.DrawPenColorRectangle(e.Graphics, recPanel, Color, false, DashStyle, DashCap, LineWidth);
                }
                else if (ColorEditMode == ColorEditMode.EditSolidColor)
                {
                    GraphUtils.DrawSolidBrushColorRectangle(e.Graphics, recPanel, Color, false);
                }
                else
                {
                    // Any mode other than the three handled above throws from inside painting, on
                    // every repaint.
                    throw new NotSupportedException(string.Format("ColorEditMode \"{0}\" is not supported.", ColorEditMode));
                }
            }
        }

        #endregion // Drawing

        private void InitializeComponent()
        {
            this.SuspendLayout();
            
            this.ResumeLayout(false);
        }
    }
}
