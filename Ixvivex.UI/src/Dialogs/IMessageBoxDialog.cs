using System;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Dialogs
{
    /// <summary>
    /// Defines an interface for a simple message box dialog. It shows text, nothing more.
    /// </summary>
    [Experimental("Needs review and documentation.")]
    public interface IMessageBoxDialog : IDialog, INonModalDialog
    {
        /// <summary>
        /// Sets the <see cref="Style"/>property according to the specified severity value.
        /// </summary>
        /// <param name="severity">The severity this dialog is confronted with.</param>
        void SetStyleFromSeverity(Severity severity);

        /// <summary>
        /// Gets or sets the style the dialog should use.
        /// </summary>
        MessageDialogStyle Style { get; set; }

        /// <summary>
        /// Gets or sets the dialog's content.
        /// </summary>
        [Obsolete("Conflicts with Dialog.Content, use MessageText property instead")]
        string Content { get; set; }

		/// <summary>
		/// Gets or sets the dialog's message.
		/// </summary>
		string MessageText { get; set; }
    }
}
