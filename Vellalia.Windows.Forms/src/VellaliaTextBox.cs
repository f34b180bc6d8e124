using System;
using System.Windows.Forms;

namespace Vellalia.Windows.Forms
{
    /// <summary>
    /// A normal text box with overwritten onpaste event.
    /// </summary>
    public class VellaliaTextBox : TextBox
    {
        #region member variable

        /// <summary>
        /// Windows message sent to an edit control to paste the clipboard.
        /// </summary>
        private const int WM_Paste = 0x0302;

        #endregion

        #region event overrides

        ///<summary>
        /// Processes Windows messages.
        ///</summary>
        ///<param name="m">The Windows <see cref="T:System.Windows.Forms.Message"></see> to process.</param>
        protected override void WndProc(ref Message m)
        {
            // The && short-circuits, so DoPaste runs only for paste messages. When a subscriber
            // reports it handled the paste, the base control never pastes.
            var result = (m.Msg == WM_Paste && DoPaste());
            if (!result)
            {
                base.WndProc(ref m);
            }
        }
        #endregion

        #region public methods

        /// <summary>
        /// Raises the OnPaste event and returns whether a subscriber handled the paste.
        /// </summary>
        protected virtual bool DoPaste()
        {
            // Throws the OnPaste event.
            var evnt = OnPaste;
            if (evnt != null)
            {
                var args = new PasteEventArgs();
                evnt(this, args);
                // All subscribers share one args object, so the last one to set Handled decides.
                return args.Handled;
            }
           return false;
        }
        #endregion

        /// <summary>
        /// Catch this event if you want to handle an paste action.
        /// </summary>
        public event EventHandler<PasteEventArgs> OnPaste;
    }
}
