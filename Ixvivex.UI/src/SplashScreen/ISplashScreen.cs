/*
 * A configurable splash screen that is shown, given status text in an optional StatusStyle, and
 * closed; the status and close calls are named for other threads.
 */
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.SplashScreen
{
    [Experimental]
    public interface ISplashScreen : IConfigurable<ISplashScreenConfiguration>
    {
        void SetStatusByExternalThread(string statusText);
        void SetStatusByExternalThread(string statusText, StatusStyle statusStyle);

        void CloseSplashScreenByExternalThread();

        void ShowSplashScreen();
    }
}
