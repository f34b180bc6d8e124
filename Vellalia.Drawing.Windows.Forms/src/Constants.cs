/*
 * Holds the string key for the color builder, grouped under Points.
 */
namespace Vellalia.Drawing.Windows.Forms
{
    public static class Constants
    {
        public static class Points
        {
            public const string ColorBuilder = "vellalia.drawing.colorBuilder";
        }
    }
}
