/*
 * Mutable value pair of a font and a color for one status text style.
 */
using System.Drawing;

namespace Ixvivex.UI.SplashScreen
{
    public struct StatusStyleConfiguration
    {
        public Font Font;

        public Color Color;
    }
}
