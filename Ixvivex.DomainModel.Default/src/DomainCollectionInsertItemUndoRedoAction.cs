/*
 * Undo/redo insert action for a DomainCollection. It reports the collection's parent as owner and
 * matches a filter on either that parent or the inserted value.
 */
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.UndoRedo;

namespace Ixvivex.DomainModel.Default
{
	[System.Diagnostics.DebuggerDisplay("Owner:{Owner}; Index:{m_Index}; Value:{m_Value}; Syncable:{m_Syncable}")]
    public class DomainCollectionInsertItemUndoRedoAction<T> : ListInsertItemUndoRedoAction<T>
        where T : class, IDomainBase
    {
        public DomainCollectionInsertItemUndoRedoAction(DomainCollection<T> domainCollection, int index, T value)
            : base(domainCollection, index, value)
        {
        }

        public DomainCollectionInsertItemUndoRedoAction(DomainCollection<T> domainCollection, int index, T value, ISyncable syncable)
            : base(domainCollection, index, value, syncable)
        {
        }

        public override bool Matches(object filterObject)
        {
            // Lets filtering by either the owning object or the inserted item find this action.
            return ((DomainCollection<T>)List).Parent == filterObject || Value == filterObject;
        }

        protected override object Owner
        {
            get { return ((DomainCollection<T>)List).Parent; }
        }
    }
}
