using System;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Dialogs
{
    /// <summary>
    /// Defines an interface for dialogs whose content may be provided by others. Therefore a customizable dialog provides means
    /// to hold the content of another dialog.
    /// </summary>
    [Experimental("Needs review.")]
    public interface ICustomizableDialog : IConfigurableDialog, INonModalDialog
    {
        /// <summary>
        /// Gets or sets the content of the dialog.
        /// </summary>
        IDialogAware Content { get; set; }

        /// <summary>
        /// Occurs when the dialog's content was changed.
        /// </summary>
        event EventHandler<DialogContentChangedArgs> DialogContentChanged;
    }
}
