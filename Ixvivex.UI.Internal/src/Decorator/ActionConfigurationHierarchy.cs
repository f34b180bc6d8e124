/*
 * Shows each action-set extension as a tree node whose children are the ActionConfiguration
 * objects it declares. GetChildren scans every configuration held by the action service and keeps
 * those whose DeclaringExtension equals the given extension. HasChildren works differently: it
 * asks the extension registry once for the extensions of "ixvivex.ui.actions", caches that array,
 * and reports children exactly when the extension appears in it by reference. The cache is filled
 * on the first HasChildren call and nothing here resets it.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.UI.Actions;
using Ixvivex.UI.Internal.Actions;

namespace Ixvivex.UI.Internal.Decorator
{
	/// <summary>
	/// Specialized hierarchy decorator for <see cref="ActionConfiguration"/>.
	/// </summary>
	[Experimental("Needs review and Tests.")]
	internal sealed class ActionConfigurationHierarchy : IHierarchyDecorator
	{
		/// <summary>
		/// Source of the configurations scanned by GetChildren.
		/// </summary>
		readonly ActionService m_ActionService;
		readonly IExtensionRegistry m_ExtensionRegistry;

		public ActionConfigurationHierarchy(IActionService actionService, IExtensionRegistry registry)
		{
			m_ActionService = actionService as ActionService;
			m_ExtensionRegistry = registry;
		}

		#region Implementation of IHierarchyDecorator

		public Type DecoratedType
		{
			get
			{
				return typeof(IExtension);
			}
		}

		public bool CanDecorate(object decorated)
		{
			return decorated is IExtension;
		}

		public IEnumerable GetChildren(object decorated)
		{
			var list = new List<object>();
			var extension = decorated as IExtension;
			if(extension!=null){
				// The result holds matching configurations in the order Configurations yields
				// them, and is an empty list for a non-extension input.
				foreach(var actionConfiguration in m_ActionService.Configurations){
					if(actionConfiguration.DeclaringExtension.Equals(extension)){
						list.Add(actionConfiguration);
					}
				}
			}
			return list;
		}

		public bool HasChildren(object decorated)
		{
			var extension = decorated as IExtension;
			if(extension!=null){
				// Both branches end in the same lookup; the registry is queried only before the
				// first answer.
				if(AlreadyGotExtensions){
					return HasChildren(extension);
				}
				GetActionSetExtensions();
				return HasChildren(extension);
			}
			return false;
		}

		void GetActionSetExtensions()
		{
			m_ActionSetExtensions = m_ExtensionRegistry.GetExtensions("ixvivex.ui.actions"); // Do not use ActionService.ActionSetsId, because in such a case the cyclic dependency cannot be resolved!
			m_AlreadyGotExtensions = true;
		}

		bool AlreadyGotExtensions{
			get{
				return m_AlreadyGotExtensions;
			}
		}

		IExtension[] ActionSetExtensions{
			get{
				return m_ActionSetExtensions;
			}
		}

		bool HasChildren(IExtension ext)
		{
			// Linear scan with reference comparison, so a different extension object that is
			// merely Equal is not matched here.
			for(var i=0;i<ActionSetExtensions.Length;i++){
				if(ActionSetExtensions[i]==ext){
					return true;
				}
			}
			return false;
		}


		#endregion

		#region Implementation of IIdentifiable<string> (see IHierarchyDecorator)

		string IIdentifiable<string>.Id
		{
			get
			{
				return "ixvivex.ui.internal.hierarchyDecorators.action2extension";
			}
		}
		#endregion

		/// <summary>
		/// Turns true after the first registry query and stays true for the object's lifetime.
		/// </summary>
		bool m_AlreadyGotExtensions;
		IExtension[] m_ActionSetExtensions;
	}
}
