using System.Collections;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Dialogs
{
    /// <summary>
    /// Represents an dialog that shows a list where one or more of the elements can be selected from. The list can be hold by the dialog, by the adapter using
    /// it or completetly removed from the dialog's structure.
    /// When a customizable dialog content is changed the new content may hold the <see cref="IListSelectionDialog"/>'s list object.
    /// </summary>
    /// On the other hand a list selection dialog can be used in other customizable dialogs. Thus, the customizable distguishes between adaption and the
    /// actual list adaptee. The list selection dialog implementing this interface adapts lists. The concrete list its dialog adapter is implementing has to
    /// be set using <see cref="IListSelectionDialog"/>.<see cref="ICustomizableDialog"/>.<see cref="IConfigurableDialog"/>.<see cref="IDialog"/>.<see cref="IControlAdapter"/> = aList.
    /// If this is set, the <see cref="IListSelectionDialog"/> will call back if its content is set to this. Meaning a customizable dialog will be able to hold
    /// this as content containing the list now.
    /// If the user wants to mark elements in the list, he has to use <see cref="IListSelectionDialog.SelectedItems"/> to retrieve available marked elements. (they
    /// delegate the editable or selected elements in a list to the corresponding <see cref="IControlAdapter"/>, so that the list is managed there.)
    [Experimental("Needs review and documentation.")]
    public interface IListSelectionDialog : ISelectionDialog {

        /// <summary>
        /// Gets the selectable elements in this dialog.
        /// </summary>
        IList Elements { get; }
    }
}
