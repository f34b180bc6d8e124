using System.Drawing;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Dialogs
{
    /// <summary>
    /// Defines an interface for a dialog that can be initialized with certain values.
    /// </summary>
    [Experimental("Needs review and documentation.")]
	public interface IDialogInitialize  {
		/// <summary>
		/// Sets the context of the dialog. A context may be used to customize a dialog by embedding
		/// certain data into it.
		/// </summary>
        string Context { set; }

		/// <summary>
		/// Sets the <see cref="DialogStartPosition"/>.
		/// </summary>
        DialogStartPosition StartPosition { set; }
		
		/// <summary>
		/// The icon of the dialog.
		/// </summary>
		Icon Icon { set; }

		/// <summary>
		/// Sets whether the dialog should close automatically if one of its buttons was clicked.
		/// </summary>
		bool AutomaticCloseOnButtonClick { set; }
	}
}
