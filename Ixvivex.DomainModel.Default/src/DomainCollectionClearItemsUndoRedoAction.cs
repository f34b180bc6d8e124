/*
 * Undo/redo action for clearing a DomainCollection; it describes itself and filters history by the
 * collection's parent.
 */
using Ixvivex.Core.Runtime.UndoRedo;

namespace Ixvivex.DomainModel.Default
{
    public class DomainCollectionClearItemsUndoRedoAction<T> : ListClearItemsUndoRedoAction<T>
        where T : class, IDomainBase
    {
        public DomainCollectionClearItemsUndoRedoAction(DomainCollection<T> list)
            : base(list)
        {
        }

        public DomainCollectionClearItemsUndoRedoAction(DomainCollection<T> list, Core.Runtime.ISyncable syncable)
            : base(list, syncable)
        {
        }

        public override string ToString()
        {
            // Items is the base action's stored item list, so the count is the number of items
            // cleared.
            return string.Format("Clear items #{0} on '{1}'", Items.Count, ((DomainCollection<T>) Owner).Parent);
        }

        /// <summary>
        /// Matches by parent only, not by any of the cleared items.
        /// </summary>
        public override bool Matches(object filterObject)
        {
            return ((DomainCollection<T>)Owner).Parent == filterObject;
        }
    }
}
