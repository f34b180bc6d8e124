/*
 * Undo/redo remove action for a DomainCollection. It reports the collection's parent as owner and
 * matches a filter on either that parent or the removed value.
 */
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.UndoRedo;

namespace Ixvivex.DomainModel.Default
{
	[System.Diagnostics.DebuggerDisplay("Owner:{Owner}; Index:{m_Index}; Value:{m_Value}; Syncable:{m_Syncable}")]
    public class DomainCollectionRemoveItemUndoRedoAction<T> : ListRemoveItemUndoRedoAction<T>
        where T : class, IDomainBase
    {
        public DomainCollectionRemoveItemUndoRedoAction(DomainCollection<T> domainCollection, int index, T value)
            : base(domainCollection, index, value)
        {
        }

        public DomainCollectionRemoveItemUndoRedoAction(DomainCollection<T> domainCollection, int index, T value, ISyncable syncable)
            : base(domainCollection, index, value, syncable)
        {
        }

        protected override object Owner
        {
            get
            {
                return ((DomainCollection<T>)m_List).Parent;
            }
        }

        public override bool Matches(object filterObject)
        {
            // Lets filtering by either the owning object or the removed item find this action.
            return ((DomainCollection<T>)m_List).Parent == filterObject || m_Value == filterObject;
        }
    }
}
