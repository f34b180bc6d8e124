/*
 * Suppresses the Windows help message (WM_HELP) for a WPF window by hooking its native message
 * processing. Bind creates a helper that is held only by the window's Loaded and Closed
 * subscriptions. Loaded attaches the hook through the window's HwndSource. Closed removes the hook
 * and both subscriptions, so the helper can be collected with the window.
 */
using System;
using System.Windows;
using System.Windows.Interop;

namespace Vellalia.eSankey.Calculation.UI
{
    public class HelpDisabledDialogHelper
    {
        private const int WM_HELP = 0x0053;
        private readonly Window m_Window;
        private HwndSource m_Source;

        private HelpDisabledDialogHelper(Window window)
        {
            m_Window = window;
        }

        private void Initialize()
        {
            m_Window.Loaded += WindowOnLoaded;
            m_Window.Closed += WindowOnClosed;
        }

        /// <summary>
        /// Call before the window loads; if Loaded has already fired, the hook is never attached.
        /// </summary>
        public static void Bind(Window window)
        {
            if (window == null)
            {
                throw new ArgumentNullException(nameof(window));
            }
            var h = new HelpDisabledDialogHelper(window);
            h.Initialize();
        }

        private void WindowOnClosed(object sender, EventArgs eventArgs)
        {
            m_Source?.RemoveHook(WndProc);
            m_Window.Loaded -= WindowOnLoaded;
            m_Window.Closed -= WindowOnClosed;
        }

        private void WindowOnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // The native handle only exists once the window has been shown, which is why the hook
            // is added on Loaded rather than in Bind.
            var hwnd = new WindowInteropHelper(m_Window).Handle;
            m_Source = HwndSource.FromHwnd(hwnd);
            m_Source?.AddHook(WndProc);
        }

        private static IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_HELP)
            {
                // Setting handled stops WM_HELP from reaching later hooks and the default window
                // procedure; every other message leaves handled false and passes through
                // unchanged.
                handled = true;
            }
            return IntPtr.Zero;
        }
    }
}
