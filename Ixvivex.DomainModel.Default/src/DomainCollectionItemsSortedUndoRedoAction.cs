/*
 * Undo/redo sort action for a DomainCollection, with a description that names the sorted item
 * count and the parent.
 */
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.UndoRedo;

namespace Ixvivex.DomainModel.Default
{
	[System.Diagnostics.DebuggerDisplay("Owner:{BindingList}; Parent:{BindingList.Parent}; ListIndexChanges#:{UndoRedoParameter.ListIndexChanges.Count}; Syncable:{Syncable}")]
    public class DomainCollectionItemsSortedUndoRedoAction<T> : ListSortUndoRedoAction<T>
        where T : class, IDomainBase
    {
        /// <summary>
        /// Hold onto the parent since the BindingList<T> may be cleared before ToString is called on the undo-redo-action
        /// </summary>
        private IDomainBase m_Parent;

        public DomainCollectionItemsSortedUndoRedoAction(DomainCollection<T> domainCollection, SortedListIndexChangesUndoRedoParameter<T> undoRedoParameter)
            : base(domainCollection, undoRedoParameter)
        {
            // Captured here, at construction, so ToString still has it after the collection
            // changes.
            m_Parent = domainCollection.Parent;
        }

        public DomainCollectionItemsSortedUndoRedoAction(DomainCollection<T> domainCollection, SortedListIndexChangesUndoRedoParameter<T> undoRedoParameter, ISyncable syncable)
            : base(domainCollection, undoRedoParameter, syncable)
        {
            m_Parent = domainCollection.Parent;
        }

        public override string ToString()
        {
            // The count is the number of recorded index changes, not necessarily the list length.
            return string.Format("Sorted {0} items on '{1}'", UndoRedoParameter.ListIndexChanges.Count, m_Parent);
        }
    }
}
