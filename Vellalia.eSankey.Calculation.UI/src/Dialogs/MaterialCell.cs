using System;
using System.Drawing;
using System.Windows.Forms;

namespace Vellalia.eSankey.Calculation.UI.Dialogs
{
    /// <summary>
    /// Text cell of a MaterialColumn with an image at each end. Each image comes from the
    /// column's image list at the index held by the cell of the same row in the column the
    /// column names for that side; without a list, a column or a valid index that side shows no
    /// image.
    /// </summary>
    public class MaterialCell : DataGridViewTextBoxCell
    {
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            var column = OwningColumn as MaterialColumn;
            var left = column == null ? null : GetImage(column.ImageListLeft, column.ColumnIndexLeft, rowIndex);
            var right = column == null ? null : GetImage(column.ImageListRight, column.ColumnIndexRight, rowIndex);

            var style = new DataGridViewCellStyle(cellStyle);
            style.Padding = new Padding(cellStyle.Padding.Left + (left?.Width ?? 0) + 2, cellStyle.Padding.Top,
                cellStyle.Padding.Right + (right?.Width ?? 0) + 2, cellStyle.Padding.Bottom);
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, style, advancedBorderStyle, paintParts);

            if (left != null)
            {
                graphics.DrawImage(left, cellBounds.Left + 2, cellBounds.Top + (cellBounds.Height - left.Height) / 2, left.Width, left.Height);
            }
            if (right != null)
            {
                graphics.DrawImage(right, cellBounds.Right - right.Width - 2, cellBounds.Top + (cellBounds.Height - right.Height) / 2, right.Width, right.Height);
            }
        }

        private Image GetImage(ImageList imageList, int columnIndex, int rowIndex)
        {
            if (imageList == null || DataGridView == null || rowIndex < 0 || rowIndex >= DataGridView.RowCount ||
                columnIndex < 0 || columnIndex >= DataGridView.ColumnCount)
            {
                return null;
            }
            var value = DataGridView.Rows[rowIndex].Cells[columnIndex].Value;
            int index;
            try
            {
                index = Convert.ToInt32(value);
            }
            catch (Exception)
            {
                return null;
            }
            return index >= 0 && index < imageList.Images.Count ? imageList.Images[index] : null;
        }
    }

    /// <summary>
    /// Cell of a ColorButtonColumn: a button filled with the colour whose ARGB value the cell
    /// holds.
    /// </summary>
    public class ColorButtonCell : DataGridViewButtonCell
    {
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates elementState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, string.Empty, errorText, cellStyle, advancedBorderStyle, paintParts);
            if (value is int argb)
            {
                using (var brush = new SolidBrush(Color.FromArgb(argb)))
                {
                    var swatch = Rectangle.Inflate(cellBounds, -4, -4);
                    graphics.FillRectangle(brush, swatch);
                    graphics.DrawRectangle(Pens.Gray, swatch);
                }
            }
        }
    }
}
