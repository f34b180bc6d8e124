/*
 * Contracts for domain collections: the generic IDomainCollection<T> combines binding-list
 * behavior with typed indexer, add and removal members for IDomainBase items, and the non-generic
 * IDomainCollection exposes only the owning parent.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;
using Ixvivex.Persistence;
using System.Linq.Expressions;

namespace Ixvivex.DomainModel.Default
{
    /// <summary>
    /// These attributes are how the converter and the editor named in Constants are found at design
    /// time.
    /// </summary>
    [TypeConverter(typeof(DomainCollectionConverter))]
    [Editor(Constants.Editors.IDomainCollectionOfTEditor, Constants.Editors.IDomainCollectionOfTEditorBaseType)]
    public interface IDomainCollection<T>
        : IBindingList, IList, ICollection, IEnumerable, ICancelAddNew, IRaiseItemChangedEvents, IEnumerable<T>, IRemoveableItemsList, IParent, IDomainCollection
        where T : IDomainBase
    {
        bool RaiseListChangedEvents { get; set; }

        // ------------------- Method(s) -------------------

        T this[int index] { get; }

        void Add(T item);

        void RemoveItem(IConversation conversation, int index);

        void RemoveItem(T item);

        void Remove(IEnumerable<T> items);

    }

    public interface IDomainCollection
    {
        IDomainBase Parent { get; }
    }
}
