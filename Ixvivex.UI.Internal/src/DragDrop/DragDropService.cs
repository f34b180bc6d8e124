/*
 * Implements IDragDropService as a registered service that forwards every call to one of two
 * helpers. Both helpers are created on first use. DragManager builds DragDropData packages, and
 * DropManager decides and performs drops. DropManager is built once from the extensions under
 * "ixvivex.ui.dragDrop.dropHandlers", each turned into a transient IDropHandler, together with the
 * status service used to report failures. Because that happens only once, extensions registered
 * later are not picked up; AddDropHandler is the route for adding handlers afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.UI.DragDrop;

namespace Ixvivex.UI.Internal.DragDrop
{
  /// <summary>
	/// Implementation of <see cref="IDragDropService"/>.
	/// </summary>
	[ExtensionPoint("ixvivex.ui.dragDrop.dropHandlers", "ixvivex.ui.internal")]
	[Service(typeof(IDragDropService), typeof(DragDropService), "ixvivex.ui.dragDrop.service", "ixvivex.ui.internal", Name = DragDropServiceName)]
	public sealed class DragDropService : Service, IDragDropService
	{
		const string DragDropServiceName = "Drag and Drop Service";
		readonly IExtensionRegistry m_ExtensionRegistry;
		readonly IStatusService m_StatusService;
		DragManager m_DragManager;
		DropManager m_DropManager;

		public DragDropService(IExtensionRegistry extensionRegistry, IStatusService statusService)
		{
			m_ExtensionRegistry = extensionRegistry;
			m_StatusService = statusService;
		}

		DragManager DragManager
		{
			get
			{
				if (m_DragManager == null)
				{
					m_DragManager = new DragManager();
				}
				return m_DragManager;
			}
		}

		DropManager DropManager
		{
			get
			{
				if (m_DropManager == null)
				{
					// Enabling, disabling, adding or removing a handler also triggers this
					// construction, so the registry handlers get built even before any drop is
					// asked.
					m_DropManager = new DropManager(GetDropHandlers(), m_StatusService);
				}
				return m_DropManager;
			}
		}

		IEnumerable<IDropHandler> GetDropHandlers()
		{
			// Select is deferred; the DropManager constructor's AddRange enumerates it, so
			// BuildTransient runs once per extension at that moment.
			return m_ExtensionRegistry.GetExtensions("ixvivex.ui.dragDrop.dropHandlers").Select(extension => extension.BuildTransient<IDropHandler>());
		}

		#region IDragDropService implementation

		public CanDragDropResult CanDrop(DropTarget dropTarget, DragDropData dragDropData, DragDropOperation dragDropOperation)
		{
			return DropManager.CanDrop(dropTarget, dragDropData, dragDropOperation);
		}

		public void PerformDrop(DropTarget dropTarget, DragDropData dragDropData, DragDropOperation dragDropOperation)
		{
			DropManager.PerformDrop(dropTarget, dragDropData, dragDropOperation);
		}

		public DragDropData BuildDragDropData(IEnumerable<object> data)
		{
			return DragManager.BuildDragDropData(data);
		}

		public DragDropData BuildDragDropData(IEnumerable<object> data, IEnumerable<IParameter> parameters)
		{
			return DragManager.BuildDragDropData(data, parameters);
		}

		public DragDropData BuildDragDropData(IEnumerable<object> data, IEnumerable<IParameter> parameters, object widget)
		{
			return DragManager.BuildDragDropData(data, parameters, widget);
		}

		public void EnableDropHandler(string id)
		{
			DropManager.EnableDropHandler(id);
		}

		public void DisableDropHandler(string id)
		{
			DropManager.DisableDropHandler(id);
		}

		public void AddDropHandler(IDropHandler dropHandler)
		{
			DropManager.AddDropHandler(dropHandler);
		}

		public void RemoveDropHandler(IDropHandler dropHandler)
		{
			DropManager.RemoveDropHandler(dropHandler);
		}
		#endregion
	}
}
