namespace Ixvivex.UI.Dialogs {
    /// <summary>
    /// Event data which is raised when a dialog has been created.
    /// </summary>
    public class DialogCreatedEventArgs : System.EventArgs {
        private readonly IDialog m_Dialog;

        /// <summary>
        /// Gets the dialog that was created.
        /// </summary>
        /// <value>The dialog that was created.</value>
        public IDialog Dialog {
            get { return m_Dialog; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DialogCreatedEventArgs"/> class.
        /// </summary>
        /// <param name="dialog">The dialog.</param>
        public DialogCreatedEventArgs( IDialog dialog ) {
            // Stored once; the event data exposes the dialog read-only.
            m_Dialog = dialog;
        }
    }
}
