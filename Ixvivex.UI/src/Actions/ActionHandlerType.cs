using System;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Actions
{
    /// <summary>
	/// Lists possible handler types that can be specified by action extensions/actions
	/// for binding <see cref="IAction"/> objects to <see cref="IActionHandler"/> implementors.
	/// </summary>
    [Experimental("Needs review and refactoring")]
	public enum ActionHandlerType
	{
		/// <summary>
		/// Handles the action execution corresponding to its settings
		/// as specified by the underlying action extension.
		/// </summary>
		Standard,


	    /// <summary>
	    /// This handler type will set the <see cref="ICommand"/> to execute
	    /// dynamically determined when the action gets the focus.
	    /// </summary>
        [Obsolete("Will get removed soon.")]
		Retarget,

		/// <summary>
		/// Handles the action execution of the action a menu was created for.
		/// </summary>
		Menu
	}
}
