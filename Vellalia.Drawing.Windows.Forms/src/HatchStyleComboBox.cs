/*
 * An owner-drawn, drop-down-only combo box for picking a hatch style or no style. The constructor
 * binds the list from GetHatchStyles, whose index 0 is a placeholder for "none". It also builds a
 * parallel list of localized names, which OnDrawItem reads by item index, so the two lists must
 * keep the same order. SelectedStyle maps index 0 to null and every other index to its HatchStyle.
 * OnDrawItem draws each row as a 32-pixel sample followed by its name.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Vellalia.Common.Core;
using Vellalia.Drawing.Windows.Forms.Properties;

#endregion

namespace Vellalia.Drawing.Windows.Forms
{
    [Designer(typeof (InternalHatchStyleComboBoxDesigner))]
    public class HatchStyleComboBox : ComboBox
    {
        #region Fields (2)

        /// <summary>
        /// Display names indexed like the data source. Entry 0 is the "none" text; the rest are
        /// enum names passed through the localization helper.
        /// </summary>
        readonly List<string> m_LocalizedHatchStyleNames;
        private const int WidthIndent = 3;
        private const int WidthSpace = 6;
        private const int WidthHatchSample = 32;

        /// <summary>
        /// 35 pixels: the left indent plus the sample width.
        /// </summary>
        private const int WidthHatchSamplePlusIndent = WidthIndent + WidthHatchSample;

        /// <summary>
        /// 41 pixels: the x offset where item text starts, after the indent, the sample and the
        /// gap.
        /// </summary>
        private const int WidthHatchSampleWidthPlusIndentAndSpace = WidthHatchSamplePlusIndent +
                                                                    WidthSpace;

        #endregion Fields

        #region Constructors (1)

        public HatchStyleComboBox()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
            // DropDownHeight is computed from the adjusted item height, so the open list shows
            // eight rows.
            ItemHeight++;
            DropDownStyle = ComboBoxStyle.DropDownList;
            DropDownHeight = 8*ItemHeight;

            var hatchStyles = GetHatchStyles();

            DataSource = hatchStyles;

            var hatchStyleNames = new List<string>();
            hatchStyleNames.Add(Resources.None);
            // Starts at 1 because index 0 is the placeholder, which already has the "none" name.
            for (int i = 1; i < hatchStyles.Count; ++i)
            {
                HatchStyle hatchStyle = hatchStyles[i];
                hatchStyleNames.Add(Enum.GetName(hatchStyle.GetType(), hatchStyle));
            }
            m_LocalizedHatchStyleNames = new List<string>(LocalizationHelper.GetLocalizedList(Resources.HatchStyles, hatchStyleNames));
        }

        #endregion Constructors

        #region Properties (1)
        /// <summary>
        ///     Gets or sets the hatch style.
        /// </summary>
        public HatchStyle? SelectedStyle
        {
            get
            {
                // Index 0 holds the placeholder Horizontal value, so it reads as no style rather
                // than as Horizontal.
                if ((SelectedIndex != 0) && (SelectedValue != null)) 
                    return ((HatchStyle) SelectedValue);
                return null;
            }
            set
            {
                if (value != null)
                {
                    SelectedIndex = (DataSource as IList<HatchStyle>).IndexOf(value.Value);
                    var dataSource = DataSource as IList<HatchStyle>;
                    // Scanning from index 1 keeps a Horizontal value from selecting the
                    // placeholder at 0. The loop's match overrides the IndexOf result.
                    for (int i = 1; i < dataSource.Count; ++i)
                    {
                        if (value.Value == dataSource[i])
                            SelectedIndex = i;
                    }
                }
                else
                    SelectedIndex = Items.Count > 0 ? 0 : -1;
            }
        }

        #endregion Properties

        #region Methods (3)

        // Private Methods (2) 

        private static IList<HatchStyle> GetHatchStyles()
        {
            // Index 0 is a throwaway Horizontal entry that the getter, setter and OnDrawItem all
            // treat as "none".
            var hatchStyles = new List<HatchStyle>();

            // add it by hand, otherwise the None-entry is messed up
            hatchStyles.Add(HatchStyle.Horizontal);

            var addedHatchStyles = new List<int>();

            foreach (var value in Enum.GetValues(typeof (HatchStyle)))
            {
                int intvalue = (int)value;
                // Several HatchStyle names share one numeric value, so tracking the integers adds
                // each value only once.
                if (addedHatchStyles.Contains(intvalue))
                    continue;
                addedHatchStyles.Add(intvalue);
                var hatchStyle = (HatchStyle) intvalue;                
                hatchStyles.Add(hatchStyle);
            }

            return hatchStyles;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);
            // The back color follows the enabled state on every item draw.
            BackColor = Enabled ? SystemColors.ControlLightLight : SystemColors.Control;
            e.DrawBackground();
            if (Items != null && e.Index != -1)
            {
                var hatchStyle = (HatchStyle) Items[e.Index];
                e.DrawBackground();
                // Real styles get a hatch sample in window colors with a black outline. The
                // placeholder row gets a solid WindowText block instead. With Bounds at (0,20) and
                // height 17, the sample covers (3,21) at 32 by 14.
                if (e.Index != 0)
                {
                    using (var hatchBrush = new HatchBrush(hatchStyle, SystemColors.WindowText, SystemColors.Window))
                    {
                        e.Graphics.FillRectangle(hatchBrush, e.Bounds.Left + WidthIndent,
                            e.Bounds.Top + 1, WidthHatchSample, e.Bounds.Height - 3);
                        e.Graphics.RenderingOrigin = new Point(e.Bounds.X, e.Bounds.Y);
                        e.Graphics.DrawRectangle(Pens.Black, e.Bounds.Left + WidthIndent,
                            e.Bounds.Top + 1, WidthHatchSample, e.Bounds.Height - 3);
                    }
                }
                else
                {
                    using (var solidWindowTextBrush = new SolidBrush(SystemColors.WindowText))
                    {
                        e.Graphics.FillRectangle(solidWindowTextBrush, e.Bounds.Left + WidthIndent,
                            e.Bounds.Top + 1, WidthHatchSample, e.Bounds.Height - 3);
                    }
                }
                using (var solidBrush = new SolidBrush(e.ForeColor))
                {
                    // The text box starts 41 pixels right of the row's left edge and is 42 pixels
                    // narrower than the row.
                    if (e.Index != 0)
                        e.Graphics.DrawString(m_LocalizedHatchStyleNames[e.Index],
                            e.Font, solidBrush,
                            new RectangleF(e.Bounds.Left + WidthHatchSampleWidthPlusIndentAndSpace,
                                e.Bounds.Top + 1, e.Bounds.Width - WidthHatchSampleWidthPlusIndentAndSpace - 1,
                                e.Font.Height + 1));
                    else
                        e.Graphics.DrawString(Resources.None,
                            e.Font, solidBrush,
                            new RectangleF(e.Bounds.Left + WidthHatchSampleWidthPlusIndentAndSpace,
                                e.Bounds.Top + 1, e.Bounds.Width - WidthHatchSampleWidthPlusIndentAndSpace - 1,
                                e.Font.Height + 1));
                }
                // Drawn last so the focus outline sits on top of the sample and text.
                e.DrawFocusRectangle();
            }
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            ResumeLayout(false);
        }
        #endregion Methods
    }

}
