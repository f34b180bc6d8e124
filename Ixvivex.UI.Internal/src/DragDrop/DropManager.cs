/*
 * Keeps drop handlers ordered by descending Priority, plus a separate list of disabled handlers.
 * CanDrop asks only the first enabled handler whose CanHandle accepts, and returns its answer; if
 * none accepts, every operation is forbidden. PerformDrop instead runs every enabled handler that
 * accepts, in priority order, and turns an exception into an operation-failed status rather than
 * throwing. Handlers are disabled and enabled by Id, added without duplicates and removed by
 * reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;
using Ixvivex.UI.DragDrop;

namespace Ixvivex.UI.Internal.DragDrop
{
	class DropManager
	{
		readonly List<IDropHandler> m_PrioritySortedDropHandlers = new List<IDropHandler>();
		readonly List<IDropHandler> m_DisabledDropHandlers = new List<IDropHandler>();
		readonly IStatusService m_StatusService;

		internal DropManager(IEnumerable<IDropHandler> dropHandlers, IStatusService statusService)
		{
			m_StatusService = statusService;
			m_PrioritySortedDropHandlers.AddRange(dropHandlers);
			// Example: priorities 1, 5, 3 end up ordered 5, 3, 1; List.Sort is unstable, so equal
			// priorities have no guaranteed order.
			m_PrioritySortedDropHandlers.Sort(DropHandlerSort);
		}

		internal CanDragDropResult CanDrop(DropTarget dropTarget, DragDropData dragDropData, DragDropOperation dragDropOperation)
		{
			foreach (var dropHandler in m_PrioritySortedDropHandlers)
			{
				if (m_DisabledDropHandlers.Contains(dropHandler))
				{
					continue;
				}
				if (dropHandler.CanHandle(dropTarget, dragDropOperation, dragDropData))
				{
					// The first accepting handler decides alone, even if its answer forbids
					// everything.
					return dropHandler.CanDrop(dropTarget, dragDropOperation, dragDropData);
				}
			}
			return CanDragDropResult.CreateAllForbidden();
		}

		internal void PerformDrop(DropTarget dropTarget, DragDropData dragDropData, DragDropOperation dragDropOperation)
		{
			try
			{
				foreach (var dropHandler in m_PrioritySortedDropHandlers)
				{
					if (m_DisabledDropHandlers.Contains(dropHandler))
					{
						continue;
					}
					if (dropHandler.CanHandle(dropTarget, dragDropOperation, dragDropData))
					{
						// No break, so every later handler that also accepts performs the drop
						// too.
						dropHandler.PerformDrop(dropTarget, dragDropOperation, dragDropData);
					}
				}
			}
			catch (Exception exception)
			{
				// An exception ends the loop, so handlers after the failing one do not run.
				m_StatusService.HandleStatus(Status.CreateOperationFailed("Cannot perform drop.", exception));
			}
		}

		public void EnableDropHandler(string id)
		{
			if (string.IsNullOrEmpty(id))
			{
				// Empty as well as null ids are rejected with this exception.
				throw new ArgumentNullException("id");
			}
			// Removes every disabled entry with that Id; an id that was never disabled changes
			// nothing.
			m_DisabledDropHandlers.RemoveAll(d => d.Id == id);
		}

		public void DisableDropHandler(string id)
		{
			if (string.IsNullOrEmpty(id))
			{
				throw new ArgumentNullException("id");
			}
			// Only handlers currently in the sorted list can be disabled; an unknown Id does
			// nothing, and handlers added later with that Id start enabled.
			foreach (var dropHandler in m_PrioritySortedDropHandlers.Where(d => d.Id == id))
			{
				m_DisabledDropHandlers.AddIfNotContained(dropHandler);
			}
		}

		public void AddDropHandler(IDropHandler dropHandler)
		{
			if (dropHandler == null)
			{
				throw new ArgumentNullException("dropHandler");
			}
			m_PrioritySortedDropHandlers.AddIfNotContained(dropHandler);
			// The whole list is re-sorted so iteration order stays by priority after each
			// addition.
			m_PrioritySortedDropHandlers.Sort(DropHandlerSort);
		}

		public void RemoveDropHandler(IDropHandler dropHandler)
		{
			if (dropHandler == null)
			{
				throw new ArgumentNullException("dropHandler");
			}
			// Only the sorted list is changed; a disabled handler's entry stays in the disabled
			// list.
			m_PrioritySortedDropHandlers.Remove(dropHandler);
		}

		private int DropHandlerSort(IDropHandler first, IDropHandler second)
		{
			// Arguments are swapped so that higher Priority sorts first.
			return second.Priority.CompareTo(first.Priority);
		}
	}
}
