using System.Drawing;

namespace Vellalia.Shared.FileHandling.UI.WinForms.Helper
{
    internal static class DrawingHelper
    {
        /// <summary>
        /// The overlay painted over the base colour by its alpha, e.g. a 64-alpha highlight gives
        /// a quarter of the highlight and three quarters of the base.
        /// </summary>
        public static Color AddColors(Color baseColor, Color overlay)
        {
            float alpha = overlay.A / 255f;
            return Color.FromArgb(baseColor.A,
                (int)(baseColor.R * (1 - alpha) + overlay.R * alpha),
                (int)(baseColor.G * (1 - alpha) + overlay.G * alpha),
                (int)(baseColor.B * (1 - alpha) + overlay.B * alpha));
        }
    }
}
