/*
 * A DomainCollection over an Iesi set that can round-trip through an IFormatter. Serialize writes
 * the whole collection to a byte array. Deserialize reads it back, then attaches the
 * SetParentOnChild delegate and the parent that the caller supplies. OnDeserialized runs inside
 * the formatter call, before Deserialize assigns Parent, and re-adds every item with list-changed
 * events off. A removal records the removed item before the list changes, so the list-changed
 * handler can mark the parent dirty and report that item to the message bus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Ixvivex.Core.Utilities.Collections;
using System.ComponentModel;
using System.IO;

namespace Ixvivex.DomainModel.Default
{
    /// <summary>
    /// This class will try to serialize the underlying DomainCollection. 
    /// Since this is serialized, there is no other guarantee than that this instance contains all items from the source.
    /// When trying to add something to this instance it WILL fail since the underlying NHibernate Collection has gone.
    /// After deserialization it will no longer be possible to conversatize items (connect to an underlying database) since we can't serialize an ISession (NHibernate conversation).
    /// </summary>
    /// <typeparam name="T">The type of the item container by this instance.</typeparam>
    [Serializable]
    public class SerializableDomainCollection<T>
        : DomainCollection<T>
        where T : class, IDomainBase
    {
        /// <summary>
        /// Each constructor passes its arguments unchanged to the matching DomainCollection
        /// constructor.
        /// </summary>
        public SerializableDomainCollection(IDomainBase parent, Iesi.Collections.ISet nHibernateShadowedList)
            : base(parent, nHibernateShadowedList)
        {
        }

        public SerializableDomainCollection(IDomainBase parent, Iesi.Collections.ISet nHibernateShadowedList, SetParentOnChild setParentOnChildDelegate)
            : base(parent, nHibernateShadowedList, setParentOnChildDelegate)
        {
        }

        public SerializableDomainCollection(IDomainBase parent, Iesi.Collections.ISet nHibernateShadowedList, string parentPropertyName)
            : base(parent, nHibernateShadowedList, parentPropertyName)
        {
        }

        public SerializableDomainCollection(IDomainBase parent, Iesi.Collections.ISet nHibernateShadowdList, string parentPropertyName, SetParentOnChild setParentOnChildDelegate)
            : base(parent, nHibernateShadowdList, parentPropertyName, setParentOnChildDelegate)
        {
        }

        [OnDeserialized]
        protected void OnDeserialized(StreamingContext context)
        {
            // The formatter does not run constructors, so the list-changed handler is subscribed
            // here for the deserialized instance.
            ListChanged += DomainCollectionBaseListChanged;
            var raiseListChangedEvents = RaiseListChangedEvents;
            // Events stay off while items are re-added, because the ItemAdded branch of
            // DomainCollectionBaseListChanged reads Parent. Deserialize assigns Parent only after
            // the formatter returns.
            RaiseListChangedEvents = false;

            // The items are copied out first because Clear empties the list. Each one then passes
            // through Add again.
            var tempList = this.ToList();
            Clear();
            foreach (var item in tempList)
            {
                Add(item);
            }
            // Restores the setting that was in place before, whether on or off.
            RaiseListChangedEvents = raiseListChangedEvents;
        }

        /// <summary>
        /// TItem is separate from the class's T. The formatter result is cast to
        /// SerializableDomainCollection&lt;TItem&gt;, so a stream holding any other type fails with
        /// InvalidCastException.
        /// </summary>
        public static SerializableDomainCollection<TItem> Deserialize<TItem>(IFormatter formatter, Stream stream, IDomainBase parent, SetParentOnChild setParentOnChildDelegate)
            where TItem : class, IDomainBase
        {
            if (formatter == null)
            {
                throw new ArgumentNullException("formatter");
            }
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            var domainCollection = (SerializableDomainCollection<TItem>)formatter.Deserialize(stream);
            domainCollection.SetParentOnChildDelegate = setParentOnChildDelegate;
            var raiseListChangedEvents = domainCollection.RaiseListChangedEvents;
            // Parent is assigned with list-changed events suppressed, and the previous setting is
            // put back right after.
            domainCollection.RaiseListChangedEvents = false;
            domainCollection.Parent = parent; 
            domainCollection.RaiseListChangedEvents = raiseListChangedEvents;
            return domainCollection;
        }

        /// <summary>
        /// Serializes into a new MemoryStream and returns a copy of its contents. The stream is
        /// disposed when the using block ends.
        /// </summary>
        public static byte[] Serialize<TItem>(IFormatter formatter, SerializableDomainCollection < TItem> domainCollection)
            where TItem : class, IDomainBase
        {
            if (formatter == null)
            {
                throw new ArgumentNullException("formatter");
            }
            if (domainCollection == null)
            {
                throw new ArgumentNullException("domainCollection");
            }

            using (var memoryStream = new MemoryStream())
            {
                formatter.Serialize(memoryStream, domainCollection);
                return memoryStream.ToArray();
            }
        }

        /// <summary>
        /// LastRemovedItem is set before BaseRemoveItem runs. The ItemDeleted branch of
        /// DomainCollectionBaseListChanged reads it to learn which item left the list, and it
        /// throws when the value is null.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            var oldDeletedItem = LastRemovedItem;
            LastRemovedItem = Items[index];
            // Two undo/redo entries are recorded: one for the removal at this index, and one for
            // LastRemovedItem moving from its previous value to the new one.
            AddRemoveItemUndoRedoAction(index, LastRemovedItem);
            AddLastRemovedItemUndoRedoAction(oldDeletedItem, LastRemovedItem);
            // The item also leaves LookupSet before the base removal runs.
            LookupSet.Remove(LastRemovedItem);
            BaseRemoveItem(index);
        }

        protected override void DomainCollectionBaseListChanged(object sender, ListChangedEventArgs e)
        {
            // A batch event carries several events, and each is handled by a recursive call as if
            // it had been raised alone. For example, a batch of two ItemAdded events sets the
            // parent on both items and notifies the bus for both.
            var batchProcessingArgs = e as BatchProcessingListChangedEventArgs;
            if (batchProcessingArgs != null)
            {
                foreach (var args in batchProcessingArgs.BatchedEvents)
                {
                    DomainCollectionBaseListChanged(sender, args);
                }
                return;
            }

            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                    // For ItemAdded, NewIndex points to the added item in Items. The optional
                    // SetParentOnChild delegate links the item to Parent before Parent is marked
                    // dirty and the bus is told.
                    var newDomainItem = Items[e.NewIndex];
                    if (SetParentOnChildDelegate != null)
                    {
                        SetParentOnChildDelegate(Parent, newDomainItem);
                    }
                    Parent.IsDirty = true;
                    NotifyMessageBus(e, newDomainItem);
                    break;
                // A deleted item can no longer be read from Items, so it comes from
                // LastRemovedItem as recorded by RemoveItem. Other ListChangedType values are
                // ignored.
                case ListChangedType.ItemDeleted:
                    Parent.IsDirty = true;
                    if (LastRemovedItem == null)
                    {
                        throw new InvalidOperationException("Deleted Item is unknown (null). Check the member that has been used to remove an item from the domain collection.");
                    }
                    if (LastRemovedItem.Equals(null))
                    {
                        // this would be the case, if we would not catch RemoveItem(int index) since we would not get a valid object instance for old value with index 0.
                        throw new ArgumentException("Found null when trying to delete item from shadowed list.");
                    }

                    NotifyMessageBus(e, LastRemovedItem);
                    break;
            }
        }
    }
}
