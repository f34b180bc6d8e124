using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Dialogs
{
    /// <summary>
    /// Defines an interface for a dialog showing two lists to select objects from.
    /// </summary>
    [Experimental("Needs review and documentation.")]
    public interface IDoubleListDialog : IConfigurableDialog, INonModalDialog
    {

        /// <summary>
        /// The ElementsToSelect to set in the dialog.
        /// </summary>
        object[] FirstListElements { get; set; }

        /// <summary>
        /// The SelectedElements to set in the dialog.
        /// </summary>
        object[] SecondListElements { get; set; }

    }
}
