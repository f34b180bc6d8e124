/*
 * Declares the drag-and-drop service. Objects are packaged with BuildDragDropData, CanDrop reports
 * whether a target accepts them for an operation, and PerformDrop carries the drop out. Drop
 * handlers are added, removed, or switched on and off by id.
 */
using System.Collections.Generic;
using Ixvivex.Core.Runtime.Parameterization;

namespace Ixvivex.UI.DragDrop
{
    public interface IDragDropService
    {
        CanDragDropResult CanDrop(DropTarget dropTarget, DragDropData dragDropData, DragDropOperation dragDropOperation);

        void PerformDrop
            (DropTarget dropTarget, DragDropData dragDropData, DragDropOperation dragDropOperation);

        DragDropData BuildDragDropData(IEnumerable<object> data);

        DragDropData BuildDragDropData(IEnumerable<object> data, IEnumerable<IParameter> parameters); 
        
        /// <summary>
        /// Each overload adds one more input to the package: first parameters, then a widget.
        /// </summary>
        DragDropData BuildDragDropData(IEnumerable<object> data, IEnumerable<IParameter> parameters, object widget);

        void EnableDropHandler(string id);

        void DisableDropHandler(string id);

        void AddDropHandler(IDropHandler dropHandler);

        void RemoveDropHandler(IDropHandler dropHandler);
    }
}
