/*
 * Numbers the three tab pages of the tabbed color picker.
 */
namespace Vellalia.Drawing.Windows.Forms
{
    public enum TabbedColorPickerTabPage
    {
        Standard = 0,
        Named = 1,
        Custom = 2,
    }
}
