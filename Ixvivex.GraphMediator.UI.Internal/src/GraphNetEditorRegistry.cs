/*
 * Finds open graph net editors in the workbench in three ways: by the net they manage among active
 * parts of a given type, by the currently selected part, or by the activation data of an active
 * context. Each lookup returns false and leaves the editor null or default when nothing matches.
 */
using System;
using Ixvivex.UI.Workbench;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Contexts;

namespace Ixvivex.GraphMediator.UI.Internal
{
	[Component(typeof(IGraphNetEditorRegistry), typeof(GraphNetEditorRegistry),
		"ixvivex.graphMediator.ui.internal.graphNetEditorRegistry", "ixvivex.graphMediator.ui.internal")]
	internal sealed class GraphNetEditorRegistry : IGraphNetEditorRegistry
	{
		public GraphNetEditorRegistry(IPartRegistry partRegistry, IPageService pageService, IContextService contextService)
		{
			m_PartRegistry = partRegistry;
			m_PageService = pageService;
			m_ContextService = contextService;
		}
		
		#region Private Fields
		private readonly IPartRegistry m_PartRegistry;
		private readonly IPageService m_PageService;
		private readonly IContextService m_ContextService;
		#endregion

		#region IGraphNetEditorRegistry Members

		public bool TryGetActiveEditor(object net, string partTypeId, bool doFocus, out IGraphNetEditor graphNetEditor)
		{
			if (net == null)
			{
				graphNetEditor = null;
				return false;
			}

			// get all active instances of the editor
			var parts = m_PartRegistry.GetActivePartsByTypeId(partTypeId);

			// only continue if there are active instances of the editor
			if (parts != null && parts.Length > 0)
			{
				foreach (IWorkbenchPart part in parts)
				{
					// Only view parts whose widget is an IGraphNetEditor are considered; other
					// parts of that type are skipped.
					if (part is IViewPart && part.Widget is IGraphNetEditor)
					{
						var editor = (IGraphNetEditor)part.Widget;
						// Compares the net with the controller's GraphNet.ManagedNet using
						// object.Equals; the first matching part wins.
						if (object.Equals(editor.GraphicalController.GraphNet.ManagedNet, net))
						{
							graphNetEditor = editor;

							if (doFocus)
							{
								m_PageService.Show(part);
								// With doFocus the part is shown, and the result is true only if
								// the page service then reports it as selected. graphNetEditor is
								// still set when this returns false.
								return m_PageService.SelectedPart == part;
							}
							return true;
						}
					}
				}
			}

			graphNetEditor = null;
			return false;
		}

		public bool TryGetFocusedEditor(out IGraphNetEditor editor)
		{
			IWorkbenchPart editorWp = m_PageService.SelectedPart;
			
			if (editorWp != null && editorWp.Widget is IGraphNetEditor)
			{
				editor = (IGraphNetEditor)editorWp.Widget;
				return true;
			}

			editor = null;
			return false;
		}

		public bool TryGetFocusedEditor<T>(out T editor) where T : IGraphNetEditor
		{
			IWorkbenchPart editorWp = m_PageService.SelectedPart;

			// Unlike the non-generic overload, this succeeds only when the selected widget is of
			// type T.
			if (editorWp != null && editorWp.Widget is T)
			{
				editor = (T)(object)editorWp.Widget;
				return true;
			}

			editor = default(T);
			return false;
		}

		public bool TryGetActiveEditorFromContext<T>(string contextId, out T editor) where T : IGraphNetEditor
		{
			IContext editorContext;
			editor = default (T);
			// Succeeds only when a context with this id is active and its activation data is a T;
			// otherwise editor keeps the default set above.
			if (m_ContextService.TryGetActiveContext(contextId, out editorContext) && editorContext.ActivationData is T)
			{
				editor = (T)editorContext.ActivationData;
				return true;
			}
			return false;
		}

		#endregion
	}
}
