using System;
using System.Linq;
using System.Windows.Forms;

namespace Ixvivex.UI.WinForms.Utilities
{
    /// <summary>
    /// Brings dialogs and their owners in front of the other windows of the application.
    /// </summary>
    public static class BringDialogToFrontHelper
    {
        /// <summary>
        /// Activates the visible form of this application whose caption is the given text.
        /// Returns false when no such form is shown yet, so the caller can try again later.
        /// </summary>
        public static bool BringToFront(string windowText)
        {
            // A copy of the open forms, since the caller may run on another thread than the forms.
            var form = Application.OpenForms.Cast<Form>().ToArray()
                .FirstOrDefault(openForm => openForm.Visible && openForm.Text == windowText);
            if (form == null)
            {
                return false;
            }

            if (form.InvokeRequired)
            {
                form.BeginInvoke(new MethodInvoker(() => Activate(form)));
            }
            else
            {
                Activate(form);
            }
            return true;
        }

        /// <summary>
        /// A minimized form has to be restored before a dialog it owns can be seen.
        /// </summary>
        public static bool NeedToBringToFront(Form form)
        {
            return form.WindowState == FormWindowState.Minimized;
        }

        /// <summary>
        /// Restores the minimized form, activates it and processes the pending messages so that
        /// it is shown before the next dialog opens.
        /// </summary>
        public static void RestoreAndBringToFrontWithDoEvents(Form form)
        {
            if (form.WindowState == FormWindowState.Minimized)
            {
                form.WindowState = FormWindowState.Normal;
            }
            Activate(form);
            Application.DoEvents();
        }

        private static void Activate(Form form)
        {
            form.BringToFront();
            form.Activate();
        }
    }
}
