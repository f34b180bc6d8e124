/*
 * Selects which StatusStyleConfiguration the splash screen status text uses.
 */
namespace Ixvivex.UI.SplashScreen
{
    public enum StatusStyle
    {
        Standard = 0,
        Highlight = 1,
    }
}
