using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Dialogs
{
    /// <summary>
    /// Defines an interface for non modal dialogs.
    /// </summary>
    [Experimental]
    public interface INonModalDialog
    {
        /// <summary>
        /// Shows the dialog.
        /// </summary>
        void Show();

        /// <summary>
        /// Shows the dialog with the specified owner. The owner is adapted by the underlying 
        /// <see cref="IControlAdapter"/>.
        /// </summary>
        /// <param name="owner">The owner of the dialog.</param>
        void Show(object owner);
    }
}
