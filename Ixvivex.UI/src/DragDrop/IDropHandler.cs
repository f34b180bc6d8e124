/*
 * Contract for a drop handler: CanHandle, CanDrop and PerformDrop all take the same target,
 * operation and data, alongside a Priority and an Id.
 */
namespace Ixvivex.UI.DragDrop
{
    public interface IDropHandler
    {
        bool CanHandle(DropTarget dropTarget, DragDropOperation dragDropOperation, DragDropData dragDropData);
        CanDragDropResult CanDrop(DropTarget dropTarget, DragDropOperation dragDropOperation, DragDropData dragDropData);
        void PerformDrop(DropTarget dropTarget, DragDropOperation dragDropOperation, DragDropData dragDropData);
        int Priority { get; }
        string Id { get; }
    }
}
