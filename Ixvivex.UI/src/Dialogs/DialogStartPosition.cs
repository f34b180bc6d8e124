using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Dialogs
{
    /// <summary>
    /// Lists the available possibilities to define the start position of a dialog.
    /// </summary>
    [Experimental("Needs review.")]
    public enum DialogStartPosition
    {
        /// <summary>
        /// The position is specified manually.
        /// </summary>
        Manual,

        /// <summary>
        /// The dialog is located in the center of the screen.
        /// </summary>
        CenterScreen,

        /// <summary>
        /// The dialog is located at the Windows default location.
        /// </summary>
        WindowsDefaultLocation,

        /// <summary>
        /// The bounds of the dialog are specified by Windows default.
        /// </summary>
        WindowsDefaultBounds,

        /// <summary>
        /// The dialog is located in the center of its parent (ignored if it has no).
        /// </summary>
        CenterParent
    }
}
