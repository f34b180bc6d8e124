/*
 * Links each ActionConfiguration to the configurations that name it as their parent, turning the
 * flat Configurations list of the action service into a tree. Both lookups compare each
 * configuration's Parent with the decorated configuration's Id. GetChildren yields matches lazily,
 * while HasChildren stops at the first match. Input that is not an ActionConfiguration has no
 * children.
 */
using System;
using System.Collections;
using Ixvivex.Core.Runtime;
using Ixvivex.UI.Actions;
using Ixvivex.UI.Internal.Actions;
using Ixvivex.UI.Internal.Resources;

namespace Ixvivex.UI.Internal.Decorator
{
	internal class ActionConfigurationToParentActionConfiguration : IHierarchyDecorator
	{
		readonly ActionService m_ActionService;

		public ActionConfigurationToParentActionConfiguration(IActionService actionService)
		{
			m_ActionService = actionService as ActionService;
			// Failing in the constructor keeps the later lookups from running against a null
			// service.
			if (m_ActionService == null)
			{
				throw new NotImplementedException(@"Cannot handle IActionService implementation that is not an "+typeof(ActionService).AssemblyQualifiedName);
			}
		}

		#region Implementation of IIdentifiable
		public string Id
		{
			get
			{
				return "ixvivex.ui.internal.hierarchyDecorators.actionConfigurationToParentActionConfiguration";
			}
		}
		#endregion

		#region Implementation of IHierarchyDecorator

		public Type DecoratedType
		{
			get
			{
				return typeof(ActionConfiguration);
			}
		}

		public bool CanDecorate(object decorated)
		{
			return decorated is ActionConfiguration;
		}

		/// <summary>
		/// As an iterator, this scans only when enumerated, so it reflects Configurations at
		/// enumeration time, not call time.
		/// </summary>
		public IEnumerable GetChildren(object decorated)
		{
			var parent = decorated as ActionConfiguration;
			if (parent != null)
			{
				foreach (var configuration in m_ActionService.Configurations)
				{
					if (configuration.Parent == parent.Id)
					{
						yield return configuration;
					}
				}
			}
		}

		public bool HasChildren(object decorated)
		{
			var parent = decorated as ActionConfiguration;
			if (parent == null)
			{
				return false;
			}
			foreach (var configuration in m_ActionService.Configurations)
			{
				if (configuration.Parent == parent.Id)
				{
					return true;
				}
			}
			return false;
		}

		#endregion
	}
}
