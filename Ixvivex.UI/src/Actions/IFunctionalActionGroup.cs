using Ixvivex.Core.Runtime.Contexts;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.Core.Utilities;

namespace Ixvivex.UI.Actions
{
	// functional action group
	/// <summary>
	/// Defines an interface for action groups. An action group defines a persistent
	/// relationship between its actions and the appropriate targets.
	/// Therefore an action group can be recognized as a permanent area on a software
	/// that provides indication for interaction. The sustentation on actions is legitimated
	/// by its advantage that an UI designer can address actions as if they were configuration only.
	/// If he is satisfied with the user interaction that is configured in the addressed action
	/// group, he needs not any source code for his sample GUI. Another advantage of action
	/// groups is that the designer does not need to program several of one and the same
	/// functionality based on different contexts. Using action groups there is a mapping
	/// between active indication areas and target objects. It is established by binding a
	/// widget (source) to an action (method) by name. This makes a combined use of the
	/// action registry and the category service to get the possible targets for the
	/// action that shall be performed. This way IDs for dynamic actions are composed. It
	/// is needed, because the action definition is not found by ID solely anymore, instead the ID of
	/// the object(s) in question <i>and</i> the ID of the action. This is, how its source is resolved to
	/// a certain action group object. The actions can be individually configured for each
	/// active category, this way targets can be dynamiccally redirected. Thus an action
	/// group consists of names of method binding actions for every category that might address that group.
	/// </summary>
	public interface IFunctionalActionGroup
	{
		/// <summary>
		/// The id of this functional action group.
		/// </summary>
		string Id { get; }


		/// <summary>
		/// The name given in the belonging configuration of the object.
		/// </summary>
		string Name { get; }


		/// <summary>
		/// The description of the behavior and purpose of this functional action group.
		/// </summary>
		string Description { get; }


		/// <summary>
		/// Gets the ids of the actions that belong to this functional action group.
		/// </summary>
	    IReadOnlyCollection<string> ActionIds { get; }


	    /// <summary>
	    /// Gets the behavior assigned to ths functional action group.
	    /// </summary>
	    IFunctionalActionGroupBehavior Behavior { get; }


		/// <summary>
		/// If the <code>Behavior</code> shall react just another action executed it as source, this is the ID
		/// of this action.
		/// </summary>
	    string SyncTargetId { get; }


	    /// <summary>
	    /// Gets the target id.
	    /// </summary>
        string TargetId { get; }
	}
}
