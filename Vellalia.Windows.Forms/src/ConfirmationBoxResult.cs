using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;

namespace Vellalia.Windows.Forms
{
	/// <summary>
	/// Результат работы с диалогом ConfirmationBox
	/// </summary>
	public enum ConfirmationBoxResult
	{
		/// <summary>
		/// Answer choices for the confirmation dialog; the ToAll values apply the answer to the
		/// remaining items too.
		/// </summary>
		Yes,
		YesToAll,
		No,
		NoToAll,
		Cancel
	}
}
