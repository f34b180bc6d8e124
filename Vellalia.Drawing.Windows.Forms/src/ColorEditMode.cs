namespace Vellalia.Drawing.Windows.Forms
{
    /// <summary>
    /// Values are explicit, so adding members never shifts existing numbers.
    /// </summary>
    public enum ColorEditMode
    {
        /// <summary>
        /// Pen editing
        /// </summary>
        EditPen = 0x0,
        /// <summary>
        /// Brush editing
        /// </summary>
        EditBrush = 0x1,
        /// <summary>
        /// Solid color editing only
        /// </summary>
        EditSolidColor = 0x2,
    }
}
