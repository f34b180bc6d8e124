using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Dialogs
{
    /// <summary>
    /// Defines an interface for a dialog that shows a possibility for the user
    /// to enter text.
    /// </summary>
    [Experimental("Needs review and documentation.")]
    public interface ITextInputDialog : IConfigurableDialog, INonModalDialog
    {
        /// <summary>
        /// Gets or sets the text of the message that is to be displayed to prompt the input.
        /// </summary>
        string Message { get; set; }
        /// <summary>
        /// Gets or sets the user input.
        /// </summary>
        string Input { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether the user can enter multiple lines or not.
        /// </summary>
        bool Multiline { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the user may edit the message or not.
        /// </summary>
        bool ReadOnly { get; set; }

        /// <summary>
        /// Gets or sets the maximum character count.
        /// </summary>
        int MaxLength { get; set; }

    }
}
