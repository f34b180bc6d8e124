using System;

namespace Ixvivex.DomainModel.Default
{
    /// <summary>
    /// The event arguments class associated with the <see cref="SortedBindingList{T}.ListChanging" /> event.
    /// </summary>
    public class ListChangingEventArgs : EventArgs
    {
        /// <summary>
        /// Read-only fields, so handlers cannot alter the change they are told about.
        /// </summary>
        public readonly object NewItem;
        public readonly ListChangingType ListChangingType;

        public ListChangingEventArgs(object newItem, ListChangingType listChangingType)
        {
            NewItem = newItem;
            ListChangingType = listChangingType;
        }
    }
}
