using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Dialogs {
	/// <summary>
	/// Defines an interface for a general dialog. The dialog provides an interface for decisions. 
	/// Dialogs are usually obtained by the <see cref="IDialogFactory"/> and not instantiated directly.
	/// </summary>
	[Experimental]
    [ExtensionContract("ixvivex.ui.dialogs")]
	public interface IDialog : 
        IRuntimePart,
        IIdentifiable<string>
    {
		/// <summary>
		/// Shows the dialog modal.
		/// </summary>
		DecisionRequestResult ShowModal();

		/// <summary>
		/// Shows the dialog modal.
		/// </summary>
		/// <param name="owner">The owner that is passed to <see cref="Controls.IControlAdapter"/>.<see cref="Controls.IControlAdapter.Adaptee"/>.</param>
		DecisionRequestResult ShowModal(object owner);

        /// <summary>
        /// Gets the id of the context this dialog belongs to. This context can be used to embed
        /// additional information to show in a common shared control like a message dialog.
        /// </summary>
        string Context { get; }

		/// <summary>
		/// Closes the dialog by calling close() on its underlying <see cref="IControlAdapter"/>.
		/// </summary>
		void Close();

		/// <summary>
		/// The title of the dialog.
		/// </summary>
		string Title { get; set; }
	}
}
