using System;
using System.ComponentModel;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Runtime.Commands;

namespace Ixvivex.UI.Dialogs
{
    /// <summary>
    /// Defines an interface for a dialog factory.
    /// </summary>
    public interface IDialogFactory
    {
        /// <summary>
        /// Creates a <see cref="IDialog"/> instance of the specified IDialog type T refered to
        /// by its extensionId and context.
        /// 
        /// The created dialog will have no explicit location defined, that means
        /// it will automatically be placed at the position its <see cref="IDialogAdapter"/> specifies. Only
        /// <see cref="DialogStartPosition.Manual"/> will result in a none manual placing.
        /// 
        /// You may provide a certain <see cref="IDialogConfiguration"/> (presumably constructed using <see cref="XmlConfigurationElement"/>
        /// by using <see cref="CreateDialog{T}(string, string, IDialogConfiguration)"/>.
        /// </summary>
        /// <typeparam name="T">The type of the dialog.</typeparam>
        /// <param name="extensionId">The extension id the contribution occurs at.</param>
        /// <param name="context">The context of the dialog that is passed to the dialog to create. This context is not limited
        /// to internal use. It may be a help context id or any other parameter transfered to the dialog.<para />
        /// The context is checked for help context ids as a reference to an existing help id at creation time. If no help context id is
        /// found that exists as <see cref="IId"/> at the helpContextType extension point, it's a
        /// message context that will be used to embed it in a shared message dialog control.
        /// </param>
        T CreateDialog<T>([Localizable(false)] string extensionId, [Localizable(false)] string context) where T : IDialog;

		/// <summary>
		/// Creates a dialog for the specified <see cref="IDialog"/> instance.
		/// </summary>
		/// <typeparam name="T">The type of the dialog.</typeparam>
		/// <param name="extensionId">The extension id the contribution occurs at.</param>
		/// <param name="context">The context the dialog was created at. This context is not limited
		/// to internal use. It may be a help context id or any other parameter transfered to the dialog.<para />
		/// The context is checked for help context ids as a reference to an existing help id at creation time. If no help context id is
		/// found that exists as <see cref="IId"/> at the helpContextType extension point, it's a
		/// message context that will be used to embed it in a shared message dialog control.
		/// </param>
		/// <param name="cfg">The configuration the dialog should be configured at extension.</param>
		T CreateDialog<T>([Localizable(false)] string extensionId, [Localizable(false)] string context, IDialogConfiguration cfg) where T : IDialog;

		/// <summary>
		/// Creates a dialog for the specified <see cref="ICustomizableDialog"/> instance.
		/// This dialog may be customized by the dialog adapted at the underlying <see cref="IDialogAdapter"/>.
		/// </summary>
		/// <typeparam name="T">The type of the dialog.</typeparam>
		/// <param name="adaptee">A <see cref="IDialogAware"/> object.</param>
		T CreateDialog<T>(object adaptee) where T : ICustomizableDialog;

        /// <summary>
        /// Shows an error dialog with the specified title and message.
        /// </summary>
        /// <param name="title">The title to display.</param>
        /// <param name="message">The message to display.</param>
        /// <param name="context">The context, re. id of a helpplugin.</param>
        void ShowErrorDialog(string title, string message, string context);

        /// <summary>
        /// Shows an warning dialog with the specified title and message.
        /// </summary>
        /// <param name="title">The title to display.</param>
        /// <param name="message">The message to display.</param>
        /// <param name="context">The context, re. id of a helpplugin.</param>
        void ShowWarningDialog(string title, string message, string context);

        /// <summary>
        /// Shows an information dialog with the specified title and message.
        /// </summary>
        /// <param name="title">The title to display.</param>
        /// <param name="message">The message to display.</param>
        /// <param name="context">The context, re. id of a helpplugin.</param>
        void ShowInformationDialog(string title, string message, string context);

        /// <summary>
        /// Fired after a dialog was created.
        /// </summary>
        event EventHandler<DialogCreatedEventArgs> DialogCreated;
	}
}
