using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Dialogs
{
    /// <summary>
    /// Defines an interface for all dialogs that may be configured. In contrast 
    /// to the <see cref="ICustomizableDialog"/> every dialog that implements this interface
    /// provides configuration at its extension and not through an other dialog as it is the case for customizable ones.
    /// </summary>
    [Experimental("Needs review and documentation.")]
    public interface IDialogConfiguration
    {
        /// <summary>
        /// Gets the position a dialog is to be started at.
        /// </summary>
        DialogStartPosition StartPosition { get; }

        /// <summary>
        /// Gets a value indicating whether the specified dialog should be automatically closed if one of its buttons
        /// is pressed (false) or the client should manage this task (true).
        /// </summary>
        bool AutomaticCloseOnButtonClick { get; }
    }
}
