using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Vellalia.Windows.Forms.Dialogs;

namespace Vellalia.Windows.Forms
{
    /// <summary>
    /// Global class for handling the splash screen for the whole application.
    /// </summary>
    public static class SplashScreenRunner
    {
        /// <summary>
        /// Static, so at most one splash screen is tracked per process.
        /// </summary>
        private static SplashScreen m_SplashForm;
        private static Thread m_SplashFormThread;
     
        /// <summary>
        /// Displays the splash screen in a form given image that is not owned by the caller.
        /// </summary>
        /// <param name="image">Image displayed in the center of the splash screen.</param>
        /// <param name="topmost">Determines whether the splash screen is the topmost form.</param>
        /// <param name="statusTextColor">Determines what color the status text is</param>
        public static void Show(Image image, bool topmost, Color? statusTextColor = null)
        {
            // A second Show while a splash exists does nothing, not even updating topmost.
            if (m_SplashForm != null)
            {
                return;
            }

            // The splash runs its own message loop on a separate thread, so it keeps painting
            // while the caller's thread is busy. As a background thread it does not keep the
            // process alive.
            m_SplashFormThread = new Thread(() => ShowForm(image, statusTextColor))
            {
                IsBackground = true
            };
            // Windows Forms UI threads need a single-threaded apartment, and this must be set
            // before Start.
            m_SplashFormThread.SetApartmentState(ApartmentState.STA);
            m_SplashFormThread.Start();

            // Polls every 50 ms until the form exists and has a handle, so that SetTopMost and
            // Invoke have a window to work on.
            while (m_SplashForm == null || !m_SplashForm.IsHandleCreated)
            {
                Thread.Sleep(50);
            }

            SetTopMost(topmost);
        }
        
        /// <summary>
        /// Terminates the splash screen.
        /// </summary>
        public static void Close()
        {
            if (m_SplashForm != null && !m_SplashForm.IsDisposed)
            {
                // Only a state change is requested here; the splash form handles ending itself.
                m_SplashForm.State = SplashScreen.StateType.Closing;
            }

            // The fields are cleared at once, so SetStatus and MessageBoxShow stop using the form
            // even if it is still showing.
            m_SplashFormThread = null;
            m_SplashForm = null;
        }

        /// <summary>
        /// Changes the status text.
        /// </summary>
        /// <param name="text">Text to display.</param>
        public static void SetStatus(string text)
        {
            if (m_SplashForm == null)
            {
                return;
            }

            m_SplashForm.StatusText = text;
        }

        /// <summary>
        /// Sets the form top-most property.
        /// </summary>
        /// <param name="value">Sets the splash screen to top-most if true.</param>
        public static void SetTopMost(bool value)
        {
            if (m_SplashForm != null)
            {
                m_SplashForm.SetTopMost(value);
            }
        }

        private static void ShowForm(Image image, Color? statusTextColor = null)
        {
            m_SplashForm = new SplashScreen(image, statusTextColor)
            {
                State = SplashScreen.StateType.Showing
            };

            // Makes the splash the main form of its own thread; the loop ends when that form
            // closes.
            Application.Run(m_SplashForm);
        }

        /// <summary>
        /// Shows a message box and disables accessing other controls temporarily if a splash screen 
        /// object is set.
        /// </summary>
        /// <param name="text">Text to display in the message box.</param>
        /// <param name="title">Title text to display in the message box.</param>
        /// <param name="buttons"></param>
        public static DialogResult MessageBoxShow(string text, string title, MessageBoxButtons buttons)
        {
            if (m_SplashForm != null)
            {
                if (m_SplashForm.InvokeRequired)
                {
                    // The call runs on the splash thread, and the caller blocks until the box is
                    // closed.
                    return (DialogResult)m_SplashForm.Invoke(new Func<DialogResult>(() => m_SplashForm.MessageBoxShow(text, title, buttons)));
                }

                return m_SplashForm.MessageBoxShow(text, title, buttons);
            }

            // Without a splash screen, a plain message box without an owner is shown.
            return MessageBox.Show(text, title, buttons);
        }

        /// <summary>
        /// Shows a message box and disables accessing other controls temporarily if a splash screen
        /// object is set.
        /// </summary>
        /// <param name="text">Text to display in the message box.</param>
        /// <param name="title">Title text to display in the message box.</param>
        /// <param name="buttons">Buttons that are available in the message box.</param>
        /// <param name="icon">Icon to display in the message box.</param>
        public static DialogResult MessageBoxShow(string text, string title, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            if (m_SplashForm != null)
            {
                return m_SplashForm.InvokeRequired
                    ? (DialogResult)m_SplashForm.Invoke(new Func<DialogResult>(() => m_SplashForm.MessageBoxShow(text, title, buttons, icon)))
                    : m_SplashForm.MessageBoxShow(text, title, buttons, icon);
            }

            return MessageBox.Show(text, title, buttons, icon);
        }
    }
}
