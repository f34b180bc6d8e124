/*
 * A text column whose cells put an image in front of the text. Each cell widens its left padding
 * by the image width plus two margins. It then lets the base text-box cell paint and draws the
 * image, vertically centred, into the strip that was left free.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Vellalia.Shared.FileHandling.UI.WinForms.Controls
{
    /// <summary>
    /// Text column that shows the image of the row's item (IImageAware) before the text.
    /// </summary>
    internal class DataGridViewImageAndTextBoxColumn : DataGridViewTextBoxColumn
    {
        public DataGridViewImageAndTextBoxColumn()
        {
            // The template makes every cell of this column an image-and-text cell.
            CellTemplate = new DataGridViewImageAndTextBoxCell();
        }
    }

    internal class DataGridViewImageAndTextBoxCell : DataGridViewTextBoxCell
    {
        private const int ImageMargin = 4;

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            var image = (OwningRow?.DataBoundItem as IImageAware)?.Image;
            // A 16-pixel-wide image reserves 16 + 2 × 4 = 24 pixels; without an image the padding
            // is unchanged and the cell paints as plain text.
            int imageWidth = image != null ? image.Width + 2 * ImageMargin : 0;
            var padding = cellStyle.Padding;
            cellStyle.Padding = new Padding(padding.Left + imageWidth, padding.Top, padding.Right, padding.Bottom);
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle,
                advancedBorderStyle, paintParts);
            // Restoring the padding leaves the style object as it was passed in once Paint
            // returns.
            cellStyle.Padding = padding;

            if (image != null)
            {
                // The image is drawn after the base paint so the background does not cover it;
                // e.g. a 16-pixel image in a 30-pixel-high cell starts 7 pixels below the top.
                graphics.DrawImage(image, cellBounds.X + ImageMargin, cellBounds.Y + (cellBounds.Height - image.Height) / 2,
                    image.Width, image.Height);
            }
        }
    }
}
