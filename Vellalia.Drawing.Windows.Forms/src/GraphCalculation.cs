/*
 * Converts colors to a perceived brightness from 0 to 1 using the weights 0.299, 0.587 and 0.114
 * for R, G and B. It also converts between alpha 0–255 and transparency 0–100 percent, in opposite
 * directions.
 */
using System;
using System.Drawing;

namespace Vellalia.Drawing.Windows.Forms
{
    public static class GraphCalculation
    {
        public static float GetWeightedLuminance(Color color) => (float)(((0.299 * color.R) + (0.587 * color.G) + (0.114 * color.B)) / 255);

        public static float GetWeightedLuminance(Color color, bool useAlpha)
        {
            var result = (float)(((0.299 * color.R) + (0.587 * color.G) + (0.114 * color.B)) / 255);

            if (useAlpha == false)
            {
                return result;
            }
            // Transparency pulls the value toward 1. For example, red at alpha 127: 0.299 + 0.701
            // × 0.502 ≈ 0.651.
            return result + ((1 - result) * (1 - (color.A / 255f)));
        }

        public static float GetWeightedLuminance(Color color, Color background)
        {
            var lum = (float)(((0.299 * color.R) + (0.587 * color.G) + (0.114 * color.B)) / 255);
            var bgLum = (float)(((0.299 * background.R) + (0.587 * background.G) + (0.114 * background.B)) / 255);

            // Blends from the color's luminance toward the background's: alpha 0 returns bgLum,
            // and alpha 255 returns lum.
            return lum + ((bgLum - lum) * (1 - (color.A / 255f)));
        }

        public static int GetAlphaByTransparencyInPercent(float transparency)
        {
            if (transparency >= 100)
            {
                return 0;
            }
            if (transparency <= 0)
            {
                return 255;
            }
            // For example, 25% gives 255 − 63.75 = 191.25, which rounds to 191.
            return Convert.ToInt32(255 - ((255 * transparency) / 100));
        }

        public static int GetTransparencyInPercentByAlpha(int alpha)
        {
            if (alpha <= 0)
            {
                return 100;
            }
            if (alpha >= 255)
            {
                return 0;
            }
            // For example, alpha 64 gives 100 − 25.1 ≈ 74.9, which rounds to 75.
            return Convert.ToInt32(100 - ((100 * alpha) / 255f));
        }
    }
}
