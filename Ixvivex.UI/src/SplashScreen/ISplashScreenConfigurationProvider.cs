/*
 * Supplies one splash screen configuration through a single read-only property.
 */
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.SplashScreen
{
    [Experimental("Needs review and documentation.")]
    public interface ISplashScreenConfigurationProvider
    {
        ISplashScreenConfiguration SplashScreenConfiguration { get; }
    }
}
