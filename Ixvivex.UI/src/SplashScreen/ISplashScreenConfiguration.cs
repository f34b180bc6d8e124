/*
 * Read-only layout for a splash screen: text and image elements, back color, size and a flag for
 * showing text.
 */
using Ixvivex.Core.Runtime.CodeAnalysis;
using System.Drawing;

namespace Ixvivex.UI.SplashScreen
{
    [Experimental("Needs review and documentation.")]
    public interface ISplashScreenConfiguration
    {
        SplashScreenTextElement MainText { get; }

        SplashScreenTextElement ProductName { get; }

        SplashScreenTextElement ProductVersion { get; }

        SplashScreenTextElement CompanyName { get; }

        SplashScreenTextElement StatusMessage { get; }

        SplashScreenImageElement Image { get; }

        Color BackColor { get; }

        Size Size { get; }

        bool ShowText { get; }

        /// <summary>
        /// The indexer maps each StatusStyle to its font and color, so status text can change its
        /// look by style.
        /// </summary>
        StatusStyleConfiguration this[StatusStyle statusStyle] { get; set; }

        object Widget { get; set; }
    }
}
