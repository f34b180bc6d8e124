using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Dialogs
{
    /// <summary>
    /// Lists the types of buttons that might be used in a dialog.
    /// </summary>
    [Experimental("Needs review.")]
    public enum ButtonType
    {
        /// <summary>
        /// Activate the dialog's default OK command.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
        OK,

        // The name some callers use for OK.
        Ok = OK,

        /// <summary>
        /// Activate the dialog's default Cancel command.
        /// </summary>
        Cancel,

        /// <summary>
        /// Activate the dialog's default Ignore command.
        /// </summary>
        Ignore,
        
        /// <summary>
        /// Activate the dialog's default Yes command.
        /// </summary>
        Yes,

        /// <summary>
        /// Activate the dialog's default No command.
        /// </summary>
        No,

        /// <summary>
        /// Activate the dialog's default Help command.
        /// </summary>
        Help,

        /// <summary>
        /// Activate the dialog's default Abort command.
        /// </summary>
        Abort,

        /// <summary>
        /// Activate the dialog's default Retry command.
        /// </summary>
        Retry
    }
}
