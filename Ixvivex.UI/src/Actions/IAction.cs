using System.ComponentModel;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Runtime.Contexts;
using Ixvivex.Core.Runtime.Parameterization;

namespace Ixvivex.UI.Actions
{
    /// <summary>
	/// <see cref="IAction"/> objects are abstractions of commands. In their entility
	/// they combine sets of UI relevant attributes used to create graphical user interface
	/// widgets. They are created using the <see cref="IActionService"/>.
	/// 
	/// Do not implement this interface.
	/// A default implementation can be found internally, no matter what you will do, do not try to implement
	/// this interface yourself. The default implementation exists for a reason.
	/// </summary>
	public interface IAction
	{
		/// <summary>
		/// Executes the action.
		/// </summary>
		/// <param name="arguments">The param arguments.</param>
		IStatus Execute(IActionExecutionArguments arguments);

		/// <summary>
		/// Indicates availability of the action.
		/// </summary>
		bool Enabled { get; }

		/// <summary>
		/// Indicates enabled state for the specified execution environment.
		/// </summary>
		/// <param name="arguments">The action execution arguments.</param>
		bool EnabledFor(IActionExecutionArguments arguments);

		/// <summary>
		/// Indicates visibility of the action.
		/// </summary>
		bool Visible { get; }
        
		/// <summary>
		/// The unique environment specific identifier of the action.
		/// </summary>
		[Localizable(false)]
		string Id { get; }

		/// <summary>
		/// The label to display on UI widgets and menus for the action.
		/// </summary>
		string Label { get; set; }

		/// <summary>
		/// Gets the identifier of the parent action of this action if it has one.
		/// </summary>
		[Localizable(false)]
		string ParentId { get; }

		/// <summary>
        /// The status bar message of the action.
        /// </summary>
		string Tooltip { get; set; }

        /// <summary>
		/// Defines to specify the sequence of actions in a certain context (e.g. menu or toolbar).
		/// </summary>
		int OrderIndex { get; }

		/// <summary>
		/// The style of the action used to create widgets.
		/// </summary>
		ActionStyle Style { get; }

		/// <summary>
		/// The unique identifier of the icon by which the action is represented on graphical user interface widgets.
		/// </summary>
		[Localizable(false)]
		string IconId { get; }

		/// <summary>
		/// Gets the initial state of the action. This is used to set <see cref="IAction"/>.State by <see cref="IActionService.CreateActions()"/>.
		/// </summary>
		State InitialState { get; }

        /// <summary>
        /// The state of the action, e.g. to adapt radio buttons to actions in toolbar creation.
        /// </summary>
		State State { get; set; }

		/// <summary>
		/// Menu actions of one group will be appended to menus after a separator.
		/// </summary>
		string Group { get; }

		/// <summary>
		/// Gets the parameters relevant in execution.
		/// </summary>
		IParameter[] Parameters { get; set; }

		/// <summary>
		/// Attempts to retrieve the IParameter with the specified id. If there is no parameter to that id, <code>false</code> is returned.
		/// </summary>
		/// <param name="id">Id of the parameter that should be retrieved.</param>
		/// <param name="parameter">Parameter to the specified id.</param>
		bool TryGetParameter([Localizable(false)] string id, out IParameter parameter);

		/// <summary>
		/// Indicates visibilty in the specified environment.
		/// </summary>
		/// <param name="arguments">The <see cref="IParameter"/> arguments.</param>
		bool VisibleFor(IActionExecutionArguments arguments);

		/// <summary>
		/// Gets the identifier of the command this action may link to.
		/// </summary>
		[Localizable(false)]
		string CommandId { get; }

		/// <summary>
		/// Listener for action events like enabled (activated/deactivated), visible, started or terminated.
		/// </summary>
		void RegisterActionListener(IActionListener listener);

		/// <summary>
        /// Unregisters the specified <see cref="IActionListener"/>.
        /// </summary>
        /// <param name="listener">The listener to unregister.</param>
		void UnregisterActionListener(IActionListener listener);
	}
}
