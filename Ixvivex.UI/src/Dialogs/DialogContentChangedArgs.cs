using System;

namespace Ixvivex.UI.Dialogs {
    /// <summary>
    /// Argument class for <see cref="DialogAware.DialogContentChanged"/>.
    /// </summary>
    public class DialogContentChangedArgs : EventArgs {
        /// <summary>
        /// Gets the dialog aware.
        /// </summary>
        public IDialogAware DialogAware { get; }
        /// <summary>
        /// Initializes a new instance of the <see cref="DialogContentChangedArgs"/> class.
        /// </summary>
        /// <param name="dialogAware">The dialog aware.</param>
        public DialogContentChangedArgs(IDialogAware dialogAware) {
            // Set only here; the property has no setter, so the reference stays fixed for the life
            // of the event data.
            DialogAware = dialogAware;
        }
    }
}
