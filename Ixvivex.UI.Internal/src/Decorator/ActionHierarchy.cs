/*
 * Treats each IAction as a node whose children are the actions the service creates through
 * CreateChildActions, called with an empty string and the action's Id. HasChildren builds the same
 * array and only tests its length, so it costs as much as fetching the children.
 */
using System;
using Ixvivex.Core.Runtime;
using Ixvivex.UI.Actions;
using Ixvivex.UI.Internal.Actions;
using Ixvivex.UI.Internal.Resources;

namespace Ixvivex.UI.Internal.Decorator
{
	class ActionHierarchy : IHierarchyDecorator
	{
		readonly ActionService m_ActionService;
		readonly IExtensionRegistry m_ExtensionRegistry;

		public ActionHierarchy(IActionService actionService, IExtensionRegistry registry)
		{
			m_ActionService = actionService as ActionService;
			m_ExtensionRegistry = registry;
		}

		#region Implementation of IHierarchyDecorator

		public Type DecoratedType
		{
			get
			{
				return typeof(IAction);
			}
		}

		public bool CanDecorate(object decorated)
		{
			return decorated is IAction;
		}

		public System.Collections.IEnumerable GetChildren(object decorated)
		{
			IAction action = decorated as IAction;
			
			return m_ActionService.CreateChildActions("", action.Id);
		}

		public bool HasChildren(object decorated)
		{
			IAction action = decorated as IAction;
			
			// Zero-length array means leaf; any created child action makes the node expandable.
			return m_ActionService.CreateChildActions("", action.Id).Length != 0;
		}

		#endregion

		#region Implementation of IIdentifiable
		public string Id
		{
			get
			{
				return "ixvivex.ui.internal.hierarchyDecorators.actionToAction";
			}
		}
		#endregion
	}
}
