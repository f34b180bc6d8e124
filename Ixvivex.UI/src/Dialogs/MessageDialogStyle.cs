using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Dialogs
{
    /// <summary>
    /// Lists possible style of a <see cref="IMessageBoxDialog"/>.
    /// </summary>
    [Experimental("Needs review and documentation.")]
    public enum MessageDialogStyle
    {
        /// <summary>
        /// No style will be applied. Useful for conformant slim message dialogs.
        /// </summary>
        None,

        /// <summary>
        /// Displays information message.
        /// </summary>
        Information,

        /// <summary>
        /// Displays error message.
        /// </summary>
        Error,

        /// <summary>
        /// Displays a question message.
        /// </summary>
        Question,

        /// <summary>
        /// Displays a warning message.
        /// </summary>
        Warning
    }
}
