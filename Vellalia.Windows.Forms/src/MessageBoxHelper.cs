using System;
using System.Linq;
using System.Windows.Forms;


namespace Vellalia.Windows.Forms
{
    /// <summary>
    /// Helper class for general MessageBox handling
    /// </summary>
    public static class MessageBoxHelper
    {
        /// <summary>
        /// <see cref="Delegate"/> to use for MessageBox.
        /// </summary>
        /// <param name="message">message to show</param>
        /// <param name="caption">caption</param>
        /// <param name="buttons">buttons to show</param>
        /// <param name="icon">icon</param>
        /// <param name="defaultButton">default button</param>
        /// <returns>dialog result</returns>
        public delegate DialogResult ShowMessageBoxDelegate(
            string message, 
            string caption, 
            MessageBoxButtons buttons, 
            MessageBoxIcon icon, 
            MessageBoxDefaultButton defaultButton);

        /// <summary>
        /// Displays a <see cref="MessageBox"/> with the product name as caption.
        /// </summary>
        /// <param name="message">Text to show.</param>
        /// <returns><see cref="DialogResult"/></returns>
        public static DialogResult ShowMessageBox(string message)
        {
            // The empty caption is replaced with the product name by the full overload.
            return ShowMessageBox(message, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.None);
        }

        /// <summary>
        /// Displays a <see cref="MessageBox"/>.
        /// </summary>
        /// <param name="message">Text to show.</param>
        /// <param name="caption">Caption to show.</param>
        /// <returns><see cref="DialogResult"/></returns>
        public static DialogResult ShowMessageBox(string message, string caption)
        {
            return ShowMessageBox(message, caption, MessageBoxButtons.OK, MessageBoxIcon.None);
        }

        /// <summary>
        /// Displays a <see cref="MessageBox"/>.
        /// </summary>
        /// <param name="message">Text to show.</param>
        /// <param name="caption">Caption to show.</param>
        /// <param name="buttons">Specifying buttons to show.</param>
        /// <returns><see cref="DialogResult"/></returns>
        public static DialogResult ShowMessageBox(string message, string caption, MessageBoxButtons buttons)
        {
            return ShowMessageBox(message, caption, buttons, MessageBoxIcon.None);
        }

        /// <summary>
        /// Displays a <see cref="MessageBox"/>.
        /// </summary>
        /// <param name="message">Text to show.</param>
        /// <param name="caption">Caption to show.</param>
        /// <param name="buttons">Specifying buttons to show.</param>
        /// <param name="icon">Specifies which icon to show.</param>
        /// <returns><see cref="DialogResult"/></returns>
        public static DialogResult ShowMessageBox(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return ShowMessageBox(
                message, 
                caption, 
                buttons, 
                icon, 
                MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Displays a <see cref="MessageBox"/>; an empty caption is replaced by the product name.
        /// </summary>
        /// <param name="message">Text to show.</param>
        /// <param name="caption">Caption to show.</param>
        /// <param name="buttons">Specifying buttons to show.</param>
        /// <param name="icon">Specifies which icon to show.</param>
        /// <param name="defaultButton">Specifies which button is the default button.</param>
        /// <returns><see cref="DialogResult"/></returns>
        public static DialogResult ShowMessageBox(
            string message, 
            string caption, 
            MessageBoxButtons buttons, 
            MessageBoxIcon icon,
            MessageBoxDefaultButton defaultButton)
        {
            if (string.IsNullOrEmpty(caption))
            {
                caption = Application.ProductName;
            }

            // With forms open, the box gets an owner so it stays in front of the application.
            if (Application.OpenForms.Count > 0)
            {
                var owner = GetTopMostForm();

                // Invoke re-enters this same overload on the owner's UI thread, where
                // InvokeRequired is false. The calling thread blocks until the box is closed.
                if (owner != null && owner.InvokeRequired)
                {
                    // The delegate binds to the five-parameter overload through its signature.
                    var result = (DialogResult)owner.Invoke(
                        new ShowMessageBoxDelegate(ShowMessageBox),
                            new object[] { message, caption, buttons, icon, defaultButton });
                    return result;
                }

                // An owner of null shows the box without an owner.
                return MessageBox.Show(owner, message, caption, buttons, icon, defaultButton);
            }
            
            return MessageBox.Show(message, caption, buttons, icon, defaultButton);
        }

        /// <summary>
        /// Fetches a topmost form that is feasible for the MessageBox owner. Returns null 
        /// if there is no application form visible.
        /// </summary>
        /// <returns>Form that is feasible as the MessageBox owner.</returns>
        private static Form GetTopMostForm()
        {
            // A form whose name contains "WorkbenchWindow" is preferred over all other open forms.
            var workbenchWindow = Application.OpenForms
                .OfType<Form>()
                .FirstOrDefault(x => x.Name != null && x.Name.Contains("WorkbenchWindow"));

            if (workbenchWindow != null)
            {
                return workbenchWindow;
            }

            // Forms whose names contain these words are skipped as owners while any other form is
            // open.
            var invalidNameContains = new[] { "ProgressDialog", "SplashScreen" };

            foreach (Form form in Application.OpenForms)
            {
                // Picks the first acceptable form in OpenForms order.
                if (form.Name != null && !invalidNameContains.Any(x => form.Name.Contains(x)))
                {
                    return form;
                }
            }

            // If every open form is excluded, e.g. only the splash screen is open, the first open
            // form is used anyway.
            return Application.OpenForms.Cast<Form>().FirstOrDefault();
        }
    }
}
