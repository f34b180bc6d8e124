using System.Collections;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Dialogs
{
    /// <summary>
    /// Defines an interface for customizable dialogs from which items can be selected.
    /// </summary>
    /// <seealso cref="ICustomizableDialog.DialogContentChanged"/>
    [Experimental("Needs review and documentation.")]
    public interface ISelectionDialog : ICustomizableDialog, INonModalDialog
    {
        /// <summary>
        ///  If ListObject controls are used also in the content of a customizable dialog it has to take care of the accuracy of the events delegated to its own
        ///  customization dialog as well as the one to its customizable parent (dialog).
        /// </summary>
        IList SelectedItems { get; }
    }
}
