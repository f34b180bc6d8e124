/*
 * Adds to IBindingList a sort by property and direction, plus a flag for descending order.
 */
using System.ComponentModel;

namespace Vellalia.Common.Core.Collections
{
    public interface ISortedBindingList: IBindingList
    {
        bool IsSortedDescending { get; }

        void ApplySort(PropertyDescriptor property, ListSortDirection direction);
    }

}
