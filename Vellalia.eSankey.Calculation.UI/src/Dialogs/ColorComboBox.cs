/*
 * Shows a drop-down list of all static Color properties of System.Drawing.Color plus one trailing
 * slot for any other color, and paints each entry as a swatch and a name. The Color setter selects
 * the first entry with the same ARGB value, or else writes the color into the trailing slot and
 * selects that; ColorAsARGB does the same through an integer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Linq;

namespace Vellalia.eSankey.Calculation.UI.Dialogs
{
    public class ColorComboBox : ComboBox
    {
        /// <summary>
        /// Index of the trailing slot; it stays -1 until FillColors has run.
        /// </summary>
        private int userDefinedIdx = -1;

        public ColorComboBox()
        {
            FillColors();
            this.DrawMode = DrawMode.OwnerDrawFixed;
            this.DropDownStyle = ComboBoxStyle.DropDownList;
        }

        private void FillColors()
        {
            this.Items.Clear();

            int index = 0;
            foreach (Color color in typeof(Color)
                .GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Where(c => c.PropertyType == typeof(Color))
                .Select(c=>(Color)c.GetValue(c, null)))
            {
                index = this.Items.Add(color);
                // Add returns the new item's index, so after N named colors this holds N, which is
                // the index the Black placeholder gets below.
                index++;
            }

            userDefinedIdx = index;
            this.Items.Add(Color.Black);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // An index of -1 means there is no item to paint, and the base painting is used.
            if (e.Index >= 0 && e.Index < this.Items.Count )
            {
                Color color = (Color)Items[e.Index];
                int nextX = 0;

                e.Graphics.FillRectangle(new SolidBrush(e.BackColor), e.Bounds);
                DrawColor(e, color, ref nextX);
                DrawText(e, color, nextX);
            }
            else
            {
                base.OnDrawItem(e);
            }
        }

        private void DrawColor(DrawItemEventArgs e, Color color, ref int nextX)
        {
            // For a 16-pixel item the swatch is 24 by 10 at offset 3,3, and the text starts 32
            // pixels in.
            int  sqrsize = (e.Bounds.Height * 2) - 8;
            Rectangle rect = new Rectangle(e.Bounds.X + 3, e.Bounds.Y + 3, sqrsize, e.Bounds.Height - 6);
            e.Graphics.FillRectangle(new SolidBrush(color), rect);
            nextX = sqrsize + 8;
        }

        private void DrawText(DrawItemEventArgs e, Color color, int nextX)
        {
            // Colors made with FromArgb are unnamed and show as User Defined; the initial Black
            // placeholder is named and shows as Black.
            String info = "User Defined";
            if (color.IsNamedColor)
            {
                info = color.Name;
            }

            e.Graphics.DrawString(info, e.Font, new SolidBrush(e.ForeColor), new PointF(nextX, e.Bounds.Y + (e.Bounds.Height - e.Font.Height) / 2));
        }

        public int FindIndexOfColor(Color color)
        {
            int index = -1;
            int compareColor = color.ToArgb();

            // The first match wins, so colors sharing an ARGB value resolve to the earliest entry.
            for (int i = 0; i < this.Items.Count; i++)
                if (((Color)Items[i]).ToArgb() == compareColor)
                {
                    index = i;
                    break;
                }
            return index;
        }

        public Color Color
        {
            get
            {
                if (this.SelectedItem != null)
                {
                    return (Color)this.SelectedItem;
                }
                else
                {
                    return Color.Black;
                }
            }
            set
            {
                int idx = FindIndexOfColor(value);
                if (idx >= 0)
                {
                    this.SelectedIndex = idx;
                }
                else
                {
                    // An unmatched color overwrites the slot, so only one custom color is kept at
                    // a time.
                    if (userDefinedIdx >= 0 && userDefinedIdx < this.Items.Count)
                    {
                        this.Items[userDefinedIdx] = value;
                        this.SelectedIndex = userDefinedIdx;
                    }
                }
            }
        }

        public int ColorAsARGB
        {
            get
            {
                return Color.ToArgb();
            }
            set
            {
                this.Color = System.Drawing.Color.FromArgb(value);
            }
        }
    }
}
