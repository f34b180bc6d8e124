/*
 * Keeps a bindable, sortable list of domain objects in step with a persistence-side set that is
 * passed in at construction, marks the parent dirty on changes, records undo/redo actions and
 * raises message-bus notices. Inserts and removals go through the overridden InsertItem and
 * RemoveItem, which keep a lookup set that rejects duplicates and log undo actions. The
 * ListChanged event they trigger reaches DomainCollectionBaseListChanged, which updates the
 * shadowed set, using LastRemovedItem for deletions. Removals that take a conversation delete the
 * instance from the store first and then unbind it. The IUndoableList members replay changes by
 * index, mostly through the base list methods.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.UndoRedo;
using Ixvivex.Core.Utilities.Collections;
using Ixvivex.DomainModel.MessageBus;
using Ixvivex.Persistence;
using Iesi.Collections.Generic;

namespace Ixvivex.DomainModel.Default
{
    /// <summary>
    /// Of this class's own fields only m_ParentPropertyName is serialized. After deserialization
    /// the lookup set and message bus are rebuilt lazily, while the parent and shadowed set stay
    /// null; the null checks on m_ShadowedList cover that case.
    /// </summary>
    [Serializable]
    public class DomainCollection<T> : SortedBindingList<T>, IDomainCollection<T>, IRemoveableItemsList, IParent, IDomainCollection, IUndoableList<T>
        where T : class, IDomainBase
    {
        /// <summary>
        /// Name of the parent property that is reported to the message bus. When it is empty, which
        /// is what the shorter constructors pass, NotifyMessageBus sends nothing.
        /// </summary>
        private readonly string m_ParentPropertyName;

        /// <summary>
        /// Persistence-side set that mirrors this list. Only the ItemAdded and ItemDeleted handling
        /// and ClearItems write to it.
        /// </summary>
        [NonSerialized]
        private readonly Iesi.Collections.ISet m_ShadowedList;

        /// <summary>
        /// Set by each removal path before the base removal runs, because ListChangedEventArgs for
        /// a deletion carries only the old index, and the item is already gone from Items when the
        /// handler sees it. Its changes are recorded for undo.
        /// </summary>
        [NonSerialized]
        protected T LastRemovedItem;

        /// <summary>
        /// Optional callback that links a child to the parent. It runs for each newly added item
        /// and for every item when Parent is reassigned.
        /// </summary>
        [NonSerialized]
        protected SetParentOnChild SetParentOnChildDelegate;

        /// <summary>
        /// Mirrors the membership of Items so InsertItem can check for duplicates without scanning
        /// the list.
        /// </summary>
        [NonSerialized]
        private HashedSet<T> m_LookupSet;

        /// <summary>
        /// True only while the constructor copies the shadowed set in. AddUndoRedoAction drops
        /// every action during that time.
        /// </summary>
        [NonSerialized]
        private readonly bool m_InitializingDomainCollection;

        [NonSerialized]
        private IDomainBase m_Parent;

        /// <summary>
        /// Cached bus from the parent. m_MessageBusInitialized tells "not looked up yet" apart from
        /// "looked up and null", so a parent without a bus is asked only once.
        /// </summary>
        [NonSerialized]
        private IMessageBus m_MessageBus;

        [NonSerialized]
        private bool m_MessageBusInitialized;

        /// <summary>
        /// Passes an empty parent property name, so this collection raises no message-bus notices.
        /// </summary>
        public DomainCollection(IDomainBase parent, Iesi.Collections.ISet nHibernateShadowedList)
            : this(parent, nHibernateShadowedList, string.Empty)
        {
        }

        public DomainCollection(IDomainBase parent, Iesi.Collections.ISet nHibernateShadowedList, SetParentOnChild setParentOnChildDelegate)
            : this(parent, nHibernateShadowedList, string.Empty, setParentOnChildDelegate)
        {
        }

        /// <summary>
        /// The base initializer runs before the body, so the capacity expression guards against
        /// null itself; that way the ArgumentNullException below is the error a caller gets.
        /// </summary>
        public DomainCollection(IDomainBase parent, Iesi.Collections.ISet nHibernateShadowedList, string parentPropertyName)
            : base(new List<T>(nHibernateShadowedList == null ? 0 : nHibernateShadowedList.Count))
        {
            if (nHibernateShadowedList == null)
            {
                throw new ArgumentNullException("nHibernateShadowedList");
            }

            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            m_Parent = parent;
            m_ParentPropertyName = parentPropertyName;
            m_ShadowedList = nHibernateShadowedList;

            // Items are added in the set's enumeration order through InsertItem, which fills the
            // lookup set.
            m_InitializingDomainCollection = true;
            foreach (T item in m_ShadowedList)
            {
                Add(item);
            }
            m_InitializingDomainCollection = false;

            // Subscribed only after loading, so the initial items are neither re-added to the
            // shadowed set nor mark the parent dirty.
            ListChanged += DomainCollectionBaseListChanged;
        }

        /// <summary>
        /// The delegate is stored after the chained constructor has loaded the items, so it is not
        /// called for the items read from the shadowed set.
        /// </summary>
        public DomainCollection(IDomainBase parent, Iesi.Collections.ISet nHibernateShadowdList, string parentPropertyName, SetParentOnChild setParentOnChildDelegate)
            : this(parent, nHibernateShadowdList, parentPropertyName)
        {
            if (setParentOnChildDelegate == null)
            {
                throw new ArgumentNullException("setParentOnChildDelegate");
            }

            SetParentOnChildDelegate = setParentOnChildDelegate;
        }

        /// <summary>
        /// Created on first use, so it exists again after deserialization.
        /// </summary>
        protected HashedSet<T> LookupSet
        {
            get
            {
                if (m_LookupSet == null)
                {
                    m_LookupSet = new HashedSet<T>();
                }
                return m_LookupSet;
            }
        }

        /// <summary>
        /// Both sort entry points run the base sort inside RecordSortChanges so that a sort can be
        /// undone.
        /// </summary>
        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            RecordSortChanges(() => ApplySortCoreBase(prop, direction));
        }

        private void ApplySortCoreBase(PropertyDescriptor prop, ListSortDirection direction)
        {
            base.ApplySortCore(prop, direction);
        }

        public override void Sort(ListSortDirection sortDirection)
        {
            RecordSortChanges(() => SortBase(sortDirection));
        }

        private void SortBase(ListSortDirection sortDirection)
        {
            base.Sort(sortDirection);
        }

        /// <summary>
        /// An empty list returns before sorting at all. Otherwise the item positions are captured
        /// before the sort and stored again after it, and together with the old and new
        /// m_ListSortDirection they form one undo action. The manager is checked once, before
        /// sorting, so the capture and the record always agree.
        /// </summary>
        private void RecordSortChanges(Action sortAction)
        {
            if (Count == 0)
            {
                return;
            }

            bool canAddUndoRedoAction = CanAddUndoRedoAction;
            ListIndexChanges<T> listIndexChanges = null;
            ListSortDirection oldSortDirection = m_ListSortDirection;

            if (canAddUndoRedoAction)
            {
                listIndexChanges = new ListIndexChanges<T>(Items);
            }

            sortAction();

            if (!canAddUndoRedoAction)
            {
                return;
            }

            listIndexChanges.StoreIndexChanges(Items);

            var undoRedoSortParameter = new SortedListIndexChangesUndoRedoParameter<T>(
                listIndexChanges,
                new UndoRedoPropertyAction<ListSortDirection>(oldSortDirection, m_ListSortDirection, v => m_ListSortDirection = v));

            AddItemsSortedUndoRedoAction(undoRedoSortParameter);
        }

        /// <summary>
        /// Adding the parent itself (the same instance) throws. An item that is already present is
        /// ignored without an event. The undo action is recorded before the base insert fires
        /// ItemAdded, so it precedes the shadowed-set action in the log.
        /// </summary>
        protected override void InsertItem(int index, T item)
        {
            if (item == Parent)
            {
                throw new ArgumentException("Cannot add parent as child.");
            }

            if (!LookupSet.Contains(item))
            {
                LookupSet.Add(item);
                AddInsertItemUndoRedoAction(item, index);
                base.InsertItem(index, item);
            }
        }

        /// <summary>
        /// When the parent has a store, the item is deleted there inside a conversation that is
        /// begun or reused. The conversation is committed or rolled back only if this call owns it.
        /// The delete is skipped when the bulk Remove has already deleted all the items. If the
        /// store throws, the list is left untouched because base.RemoveItem runs afterward.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            T oldLastRemovedItem = LastRemovedItem;
            T item = Items[index];
            // Must be set before base.RemoveItem, because the ItemDeleted event it fires reads
            // this field.
            LastRemovedItem = item;

            if (Parent.DomainModelStore != null)
            {
                IConversation conversation;
                bool ownsConversation = Parent.DomainModelStore.BeginOrReuseConversation(ToString(), out conversation);
                try
                {
                    if (!ListRemoveInProgress)
                    {
                        conversation.DeleteInstance(item);
                    }

                    if (ownsConversation)
                    {
                        conversation.Commit();
                    }
                }
                catch
                {
                    if (ownsConversation)
                    {
                        conversation.Rollback();
                    }
                    throw;
                }
            }

            base.RemoveItem(index);
            RemoveItemInternal(item, index, oldLastRemovedItem);
        }

        /// <summary>
        /// True while Remove(IEnumerable) runs, so that the per-item RemoveItem does not delete
        /// each item a second time.
        /// </summary>
        protected bool ListRemoveInProgress { get; private set; }

        /// <summary>
        /// Deletes all the items from the store in one DeleteInstance call and then removes each
        /// from the list. The input is materialized first because it is enumerated twice. The flag
        /// is reset in finally even if the store or a removal throws.
        /// </summary>
        public void Remove(IEnumerable<T> items)
        {
            ICollection<T> itemsToRemove = items as ICollection<T> ?? items.ToList();

            ListRemoveInProgress = true;
            try
            {
                IConversation conversation = null;
                bool ownsConversation = false;

                if (Parent.DomainModelStore != null)
                {
                    try
                    {
                        ownsConversation = Parent.DomainModelStore.BeginOrReuseConversation(ToString(), out conversation);
                        // The HashedSet collapses duplicate items, so each instance is deleted
                        // once.
                        var instances = new HashedSet<T>(itemsToRemove);
                        conversation.DeleteInstance(instances);

                        if (ownsConversation)
                        {
                            conversation.Commit();
                        }
                    }
                    catch (Exception)
                    {
                        if (ownsConversation)
                        {
                            conversation.Rollback();
                        }
                        throw;
                    }
                }

                foreach (T item in itemsToRemove)
                {
                    Remove(item);
                }
            }
            finally
            {
                ListRemoveInProgress = false;
            }
        }

        /// <summary>
        /// For subclasses: removes by index with no store delete, no LastRemovedItem update and no
        /// undo recording.
        /// </summary>
        protected void BaseRemoveItem(int index)
        {
            base.RemoveItem(index);
        }

        public void RemoveItem(IConversation conversation, int index)
        {
            RemoveItem(conversation, index, null);
        }

        /// <summary>
        /// Uses the caller's conversation and never commits it. With a status object, the
        /// conversation must be an INHibernateConversation, or the cast throws. UnbindChild then
        /// removes the item from the list.
        /// </summary>
        public void RemoveItem(IConversation conversation, int index, IDeleteInstanceStatus deleteInstanceStatus)
        {
            var child = (IPersistable)Items[index];

            if (deleteInstanceStatus == null)
            {
                conversation.DeleteInstance(child);
            }
            else
            {
                ((INHibernateConversation)conversation).DeleteInstance(deleteInstanceStatus);
            }

            UnbindChild(child);
        }

        /// <summary>
        /// Removes from the list only and does not touch the store.
        /// </summary>
        public void RemoveItem(T item)
        {
            T oldLastRemovedItem = LastRemovedItem;
            LastRemovedItem = item;
            int index = IndexOf(item);
            base.RemoveItem(index);
            RemoveItemInternal(item, index, oldLastRemovedItem);
        }

        /// <summary>
        /// Runs after the base removal, so any ItemDeleted handling is already done. It records the
        /// removal and the LastRemovedItem change, then drops the item from the lookup set.
        /// </summary>
        private void RemoveItemInternal(T item, int index, T oldLastRemovedItem)
        {
            AddRemoveItemUndoRedoAction(index, item);
            AddLastRemovedItemUndoRedoAction(oldLastRemovedItem, item);
            LookupSet.Remove(item);
        }

        /// <summary>
        /// No LastRemovedItem is set, and a Reset event is not one of the types
        /// DomainCollectionBaseListChanged handles, so the items leave the shadowed set here.
        /// </summary>
        protected override void ClearItems()
        {
            // Recorded first, while Items still holds every item to restore.
            AddClearItemsUndoRedoAction();
            if (m_ShadowedList != null)
            {
                foreach (T item in Items)
                {
                    // Only items that were actually in the set get a set action and mark the
                    // parent dirty.
                    if (m_ShadowedList.Remove(item))
                    {
                        AddUndoRedoSetAction(m_ShadowedList, item, SetModification.Remove);
                        Parent.IsDirty = true;
                    }
                }
            }
            base.ClearItems();
            LookupSet.Clear();
        }

        /// <summary>
        /// Only ItemAdded and ItemDeleted are handled; any other change type leaves the shadowed
        /// set alone.
        /// </summary>
        protected virtual void DomainCollectionBaseListChanged(object sender, ListChangedEventArgs e)
        {
            if (m_ShadowedList != null)
            {
                switch (e.ListChangedType)
                {
                    case ListChangedType.ItemAdded:
                        // At this point Items[e.NewIndex] is the item that was just inserted.
                        T addedItem = Items[e.NewIndex];
                        m_ShadowedList.Add(addedItem);
                        AddUndoRedoSetAction(m_ShadowedList, addedItem, SetModification.Add);

                        if (SetParentOnChildDelegate != null)
                        {
                            SetParentOnChildDelegate(Parent, addedItem);
                        }

                        Parent.IsDirty = true;
                        NotifyMessageBus(e, addedItem);
                        break;

                    case ListChangedType.ItemDeleted:
                        Parent.IsDirty = true;

                        // Null here means no removal path has set LastRemovedItem.
                        if (LastRemovedItem == null)
                        {
                            throw new InvalidOperationException("Deleted Item is unknown (null). Check the member that has been used to remove an item from the domain collection.");
                        }

                        // Catches an object whose overridden Equals reports that it equals null.
                        if (LastRemovedItem.Equals(null))
                        {
                            throw new ArgumentException("Found null when trying to delete item from shadowed list.");
                        }

                        // An item that is missing from the set is skipped without error, but the
                        // message bus is still notified.
                        if (m_ShadowedList.Contains(LastRemovedItem))
                        {
                            if (!m_ShadowedList.Remove(LastRemovedItem))
                            {
                                throw new InvalidOperationException("Failed to remove DO from internal NH list.");
                            }

                            AddUndoRedoSetAction(m_ShadowedList, LastRemovedItem, SetModification.Remove);
                        }

                        NotifyMessageBus(e, LastRemovedItem);
                        break;
                }
            }
        }

        /// <summary>
        /// Records a set change so that undo reverses it on the shadowed set; nothing is recorded
        /// without an executable manager.
        /// </summary>
        private void AddUndoRedoSetAction(Iesi.Collections.ISet set, T item, SetModification setModification)
        {
            IUndoRedoManager undoRedoManager;
            if (!TryGetExecutableUndoRedoManager(out undoRedoManager))
            {
                return;
            }

            AddUndoRedoAction(
                undoRedoManager,
                new UndoRedoSetAction(item, setModification, set),
                setModification == SetModification.Add ? "Add item to set" : "Remove item from set");
        }

        /// <summary>
        /// The setter re-links every existing child to the new parent through the delegate, if one
        /// is set.
        /// </summary>
        public IDomainBase Parent
        {
            get { return m_Parent; }
            protected set
            {
                m_Parent = value;

                if (SetParentOnChildDelegate == null)
                {
                    return;
                }

                foreach (T item in this)
                {
                    SetParentOnChildDelegate(m_Parent, item);
                }
            }
        }

        /// <summary>
        /// Read from the parent only if the parent implements IMessageBusAware; otherwise it stays
        /// null.
        /// </summary>
        protected IMessageBus MessageBus
        {
            get
            {
                if (!m_MessageBusInitialized)
                {
                    var messageBusAware = Parent as IMessageBusAware;
                    if (messageBusAware != null)
                    {
                        m_MessageBus = messageBusAware.MessageBus;
                    }
                    m_MessageBusInitialized = true;
                }
                return m_MessageBus;
            }
        }

        /// <summary>
        /// Sends nothing unless there is a bus and a parent property name. Example: an ItemAdded
        /// event with the name "Orders" is sent as AddedEntry on Parent.Orders.
        /// </summary>
        protected void NotifyMessageBus(ListChangedEventArgs e, T item)
        {
            if (this.MessageBus != null && !string.IsNullOrEmpty(m_ParentPropertyName))
            {
                switch (e.ListChangedType)
                {
                    case ListChangedType.ItemAdded:
                        this.MessageBus.RaiseItemListPropertyUpdated(Parent, m_ParentPropertyName, ListPropertyOperation.AddedEntry, item);
                        break;

                    case ListChangedType.ItemDeleted:
                        this.MessageBus.RaiseItemListPropertyUpdated(Parent, m_ParentPropertyName, ListPropertyOperation.RemovedEntry, item);
                        break;
                }
            }
        }

        public void Remove(IConversation conversation, object item)
        {
            Remove(conversation, item, null);
        }

        /// <summary>
        /// Compares elements with Equals and removes the first match only, through the conversation
        /// overload; if nothing matches, nothing happens.
        /// </summary>
        public void Remove(IConversation conversation, object item, IDeleteInstanceStatus deleteInstanceStatus)
        {
            for (int index = 0; index < Count; index++)
            {
                if (this[index].Equals(item))
                {
                    RemoveItem(conversation, index, deleteInstanceStatus);
                    return;
                }
            }
        }

        /// <summary>
        /// Used by undo/redo to take an item out by index. It skips the override's store delete,
        /// LastRemovedItem update and remove-action recording, but the base removal still raises
        /// ListChanged.
        /// </summary>
        void IUndoableList<T>.RemoveItemAt(int index)
        {
            T item = this[index];
            LookupSet.Remove(item);
            base.RemoveItem(index);
            Parent.IsDirty = true;
        }

        /// <summary>
        /// An index at or past the end goes through Add and so through InsertItem, with its
        /// duplicate check and insert action. A smaller index inserts directly. Example: with Count
        /// 3, index 3 appends, while index 1 inserts at position 1 with no duplicate check.
        /// </summary>
        void IUndoableList<T>.InsertOrAppendItem(int index, T item)
        {
            if (index >= Items.Count)
            {
                Add(item);
            }
            else
            {
                LookupSet.Add(item);
                base.InsertItem(index, item);
            }

            Parent.IsDirty = true;
        }

        /// <summary>
        /// Clears the inner list directly, so no ListChanged event fires. The lookup set is cleared
        /// too, but the shadowed set is not.
        /// </summary>
        void IUndoableList<T>.Clear()
        {
            Items.Clear();
            LookupSet.Clear();
            Parent.IsDirty = true;
        }

        /// <summary>
        /// Gates sort recording; it is the same check every Add*UndoRedoAction method performs.
        /// </summary>
        private bool CanAddUndoRedoAction
        {
            get
            {
                IUndoRedoManager undoRedoManager;
                return TryGetExecutableUndoRedoManager(out undoRedoManager);
            }
        }

        /// <summary>
        /// Null when the parent has no store or the store is not ISyncable; each Create* method
        /// picks its constructor overload on this.
        /// </summary>
        internal ISyncable Syncable
        {
            get { return Parent.DomainModelStore as ISyncable; }
        }

        /// <summary>
        /// No new action is logged while an undo or redo is being replayed, so a clear that is part
        /// of undo is not recorded again.
        /// </summary>
        private void AddClearItemsUndoRedoAction()
        {
            IUndoRedoManager undoRedoManager;
            if (!TryGetExecutableUndoRedoManager(out undoRedoManager))
            {
                return;
            }

            if (!undoRedoManager.UndoRedoInProgress)
            {
                AddUndoRedoAction(undoRedoManager, CreateClearItemsUndoRedoAction(), "Clear domain collection");
            }
        }

        private IUndoRedoAction CreateClearItemsUndoRedoAction()
        {
            IUndoRedoAction undoRedoAction;
            if (Syncable != null)
            {
                undoRedoAction = new DomainCollectionClearItemsUndoRedoAction<T>(this, Syncable);
            }
            else
            {
                undoRedoAction = new DomainCollectionClearItemsUndoRedoAction<T>(this);
            }
            return undoRedoAction;
        }

        private void AddInsertItemUndoRedoAction(T item, int index)
        {
            IUndoRedoManager undoRedoManager;
            if (!TryGetExecutableUndoRedoManager(out undoRedoManager))
            {
                return;
            }

            AddUndoRedoAction(undoRedoManager, CreateInsertItemUndoRedoAction(index, item), "Insert domain collection item");
        }

        protected void AddRemoveItemUndoRedoAction(int index, T item)
        {
            IUndoRedoManager undoRedoManager;
            if (!TryGetExecutableUndoRedoManager(out undoRedoManager))
            {
                return;
            }

            AddUndoRedoAction(undoRedoManager, CreateRemoveItemUndoRedoAction(index, item), "Remove domain collection item");
        }

        private void AddItemsSortedUndoRedoAction(SortedListIndexChangesUndoRedoParameter<T> undoRedoSortParameter)
        {
            IUndoRedoManager undoRedoManager;
            if (!TryGetExecutableUndoRedoManager(out undoRedoManager))
            {
                return;
            }

            AddUndoRedoAction(undoRedoManager, CreateItemsSortedUndoRedoAction(undoRedoSortParameter), "Sort domain collection");
        }

        /// <summary>
        /// Virtual so that subclasses can supply their own action types; the Syncable variant is
        /// used when the store supports it.
        /// </summary>
        protected virtual IUndoRedoAction CreateRemoveItemUndoRedoAction(int index, T item)
        {
            DomainCollectionRemoveItemUndoRedoAction<T> undoRedoAction;
            if (Syncable != null)
            {
                undoRedoAction = new DomainCollectionRemoveItemUndoRedoAction<T>(this, index, item, Syncable);
            }
            else
            {
                undoRedoAction = new DomainCollectionRemoveItemUndoRedoAction<T>(this, index, item);
            }
            return undoRedoAction;
        }

        protected virtual IUndoRedoAction CreateInsertItemUndoRedoAction(int index, T item)
        {
            DomainCollectionInsertItemUndoRedoAction<T> undoRedoAction;
            if (Syncable != null)
            {
                undoRedoAction = new DomainCollectionInsertItemUndoRedoAction<T>(this, index, item, Syncable);
            }
            else
            {
                undoRedoAction = new DomainCollectionInsertItemUndoRedoAction<T>(this, index, item);
            }
            return undoRedoAction;
        }

        protected virtual IUndoRedoAction CreateItemsSortedUndoRedoAction(SortedListIndexChangesUndoRedoParameter<T> undoRedoSortParameter)
        {
            DomainCollectionItemsSortedUndoRedoAction<T> undoRedoAction;
            if (Syncable != null)
            {
                undoRedoAction = new DomainCollectionItemsSortedUndoRedoAction<T>(this, undoRedoSortParameter, Syncable);
            }
            else
            {
                undoRedoAction = new DomainCollectionItemsSortedUndoRedoAction<T>(this, undoRedoSortParameter);
            }
            return undoRedoAction;
        }

        /// <summary>
        /// MatchObject is set to Parent, so filtering the undo history by parent also finds these
        /// LastRemovedItem changes.
        /// </summary>
        protected void AddLastRemovedItemUndoRedoAction(T oldValue, T newValue)
        {
            IUndoRedoManager undoRedoManager;
            if (!TryGetExecutableUndoRedoManager(out undoRedoManager))
            {
                return;
            }

            UndoRedoPropertyAction<T> undoRedoAction;
            if (Syncable != null)
            {
                undoRedoAction = new UndoRedoPropertyAction<T>(oldValue, newValue, v => LastRemovedItem = v, Syncable);
            }
            else
            {
                undoRedoAction = new UndoRedoPropertyAction<T>(oldValue, newValue, v => LastRemovedItem = v);
            }

            undoRedoAction.MatchObject = Parent;
            AddUndoRedoAction(undoRedoManager, undoRedoAction, "Change last removed domain collection item");
        }

        /// <summary>
        /// Actions are dropped during constructor loading, appended to an open transaction if there
        /// is one, and otherwise wrapped in a transaction of their own that is named by the
        /// description.
        /// </summary>
        internal void AddUndoRedoAction(IUndoRedoManager undoRedoManager, IUndoRedoAction undoRedoAction, string description)
        {
            if (m_InitializingDomainCollection)
            {
                return;
            }

            if (undoRedoManager.TransactionStarted)
            {
                undoRedoManager.AddUndoRedoAction(undoRedoAction);
                return;
            }

            UndoRedoManagerExtensions.DoTransaction(undoRedoManager, description, urm => urm.AddUndoRedoAction(undoRedoAction), true);
        }

        /// <summary>
        /// All undo recording in this class depends on this call; a parent that does not implement
        /// IUndoRedoManagerAware is passed as null.
        /// </summary>
        private bool TryGetExecutableUndoRedoManager(out IUndoRedoManager undoRedoManager)
        {
            return UndoRedoManagerAwareExtensions.TryGetExecutableUndoRedoManager(Parent as IUndoRedoManagerAware, out undoRedoManager);
        }

        /// <summary>
        /// Removes the item from the list without touching the store; a child that is not a T makes
        /// the cast throw.
        /// </summary>
        public void UnbindChild(IPersistable child)
        {
            T oldLastRemovedItem = LastRemovedItem;
            int index = IndexOf((T)child);
            LastRemovedItem = (T)child;
            base.RemoveItem(index);
            RemoveItemInternal(LastRemovedItem, index, oldLastRemovedItem);
        }

        /// <summary>
        /// Also used as the conversation name in the removal paths. Example: "Order 7
        /// (DomainCollection`1)".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} ({1})", Parent, GetType().Name);
        }

        /// <summary>
        /// Both interfaces expose the base flag. The shadowed-set sync and the message-bus notices
        /// run from ListChanged, so they depend on these events.
        /// </summary>
        bool IDomainCollection<T>.RaiseListChangedEvents
        {
            get { return RaiseListChangedEvents; }
            set { RaiseListChangedEvents = value; }
        }

        bool IUndoableList<T>.RaiseListChangedEvents
        {
            get { return RaiseListChangedEvents; }
            set { RaiseListChangedEvents = value; }
        }
    }
}
