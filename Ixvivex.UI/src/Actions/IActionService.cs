using System;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.Core.Runtime.Parameterization;

namespace Ixvivex.UI.Actions
{
    /// <summary>
    /// ActionService interface provides methods to get actions based on action extensions.
    /// </summary>
    [Experimental("Needs more review and refactoring.")]
    public interface IActionService
    {
        /// <summary>
        /// This method returns all actions related to the specified object. Therefore it collects extensions of the specified extension point. Every action
        /// extension configuration is able to define an action factory to create the action on its own.
        /// </summary>
        ///<param name="obj">The object to create the actions for.</param>
        ///<param name="parameters">The creation IParameters to create the actions with.</param>
        IAction[] CreateActions(object obj, params IParameter[] parameters);

        /// <summary>
        /// This method returns all actions based on actions that are configured for the specified target id.
        /// </summary>
        ///<param name="targetId">The id of the target that these actions have to focus on.</param>
        IAction[] CreateActions(string targetId);

        /// <summary>
        /// Creates all actions that are located on the path of the hierarchy starting at the specified type.
        /// </summary>
        ///<param name="type">The type to start from.</param>
        ///<param name="instance">The instance to create the actions with.</param>
        ///<param name="parameters">The creation parameters to create the actions with.</param>
        IAction[] CreateActions(Type type, object instance, params IParameter[] parameters);

        /// <summary>
        /// Creates an action with the specified id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="action">The created action or <see langword="null"/>.</param>
        ///<returns>true if the action was created, otherwise false.</returns>
        bool TryCreateAction(string id, out IAction action);

		/// <summary>
		/// This method returns all root actions related to the specified id.
		/// </summary>
		/// <param name="target">Id of the target to resolve root actions for.</param>
		/// <returns>The root actions asssociated with the specified id.</returns>
    	IAction[] CreateRootActions(string target);

        /// <summary>
        /// This method returns all root actions related to the specified object. Root actions are actions that are not configured to have a parent. Every action
        /// extension configuration is able to define an action factory to create the action on its own.
        /// </summary>
        ///<param name="obj">The object to retrieve the root actions for.</param>
        ///<param name="parameters">The creation parameters to create the actions with.</param>
        IAction[] CreateRootActions(object obj, params IParameter[] parameters);

        /// <summary>
        /// Creates all root actions that are located on the path of the hierarchy starting at the specified type.
        /// </summary>
        ///<param name="type">The type to start from.</param>
        ///<param name="obj">The instance to ceate the actions with.</param>
        ///<param name="parameters">The creation parameters to create the actions with.</param>
        IAction[] CreateRootActions(Type type, object obj, params IParameter[] parameters);

		/// <summary>
		/// This method will create all actions that are going to be displayed as child of the object the specified target id refers to and has the specified
		/// parent id (please note: the id has to be unique in its context!).
		/// </summary>
		/// <param name="target">Id of the target.</param>
		/// <param name="parentId">The parent id.</param>
		/// <returns>The child actions.</returns>
		IAction[] CreateChildActions(string target, string parentId);

        /// <summary>
        /// This method returns all child actions of the actions that were created for the specified object where the parent action has the specified parent id.
        /// Every action extension configuration is able to define an action factory to create the action on its own. The method is returning an empty
        /// IAction array, if there is no action found.
        /// </summary>
        ///<param name="target">The object to retrieve the child action for.</param>
        ///<param name="parentId">The id of the parent action.</param>
        ///<param name="parameters">Creation parameters to create the actions with.</param>
        IAction[] CreateChildActions(object target, string parentId, params IParameter[] parameters);

        /// <summary>
        /// Creates all child actions that are located on the path of the hierarchy starting at the specified type for the specified context.
        ///</summary>
        ///<param name="greatestCommonType">The type to start with.</param>
        ///<param name="context">The context to create the actions with.</param>
        ///<param name="parentId">Id of the (parent) action to start from.</param>
        ///<param name="parameters">The creation parameters to create the actions with.</param>
        IAction[] CreateChildActions(Type greatestCommonType, object context, string parentId, params IParameter[] parameters);

        /// <summary>
        /// Gets all existent action ids in an array.
        /// </summary>
        /// <returns>An array of action ids.</returns>
        string[] GetConfiguredActionIds();

        /// <summary>
		/// if the functionalActionGroup of the specified action is not null, this groupwill be output bei the out parameter.
        /// </summary>
		/// <param name="action">The action whose group is requested.</param>
        /// <param name="target">the target which holds the specified actions.</param>
        /// <param name="group">the watched functionalActionGroup.</param>
        /// <returns>true if a group was found, otherwise false.</returns>
		bool TryGetFunctionalActionGroup(IAction action, object target, out IFunctionalActionGroup group);

        /// <summary>
        /// get all watched actions of the specified target.
        /// </summary>
        /// <param name="target">the specified object.</param>
        /// <returns>an array of watched IFunctionalActionGroup, watched actions or null.</returns>
        IFunctionalActionGroup[] GetFunctionalActionGroupsForTarget(object target);

        /// <summary>
        /// gets the instance of the action, if it is existent.
        /// </summary>
        /// <param name="id">the Id of this action.</param>
        /// <param name="action">the found action.</param>
        /// <returns>true if the action was found, false vice versa.</returns>
        bool TryGetActionInstance(string id, out IAction action);

        /// <summary>
        /// initializes the functional action groups for the target.
        /// </summary>
        /// <param name="target">the specified target.</param>
        void InitializeFunctionalActionGroupsForTarget(object target);

        /// <summary>
        /// tests if there is an action with the specified instance.
        /// </summary>
        /// <param name="id">The instance.</param>
        /// <returns>True if it is found, otherwise false.</returns>
        bool ContainsAction(string id);

        /// <summary>
        /// Creates a dynamic action with the specified values.
        /// </summary>
        /// <param name="id">Id of the action.</param>
        /// <param name="actionStyle">The style of the action.</param>
        /// <param name="command">The command to execute.</param>
        /// <param name="label">The labelling of the action.</param>
        /// <param name="orderIndex">The orderIndex of the action to perform sorting.</param>
        /// <param name="parameters">The parameters of the action.</param>
        /// <returns>A transient action.</returns>
        /// <exception cref="Ixvivex.Core.Runtime.Commands.CommandNotFoundException">If the specified command couldn't be found.</exception>
        IAction CreateTransientAction(string id, ActionStyle actionStyle, ICommand command,
            string label, int orderIndex, IParameter[] parameters);
    }
}
