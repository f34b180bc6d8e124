/*
 * A BindingList-based IDomainCollection<T> with no parent that refuses changes. Editing, adding
 * new items and removing are switched off. The interface indexer and Add throw, and each removal
 * method and UnbindChild throws NotSupportedException. VirtualDomainBase keeps one shared instance
 * and returns it as the Children list of objects that have no children.
 */
using Ixvivex.Persistence;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections;

namespace Ixvivex.DomainModel.Default
{
    public class NullDomainCollection<T>
        : BindingList<T>, IDomainCollection<T>, IChangingList
        where T : IDomainBase
    {
        // ------------------- Constructor(s) -------------------

        public NullDomainCollection()
        {
            // These BindingList flags tell bound consumers that editing, adding new rows and
            // removing are not allowed.
            AllowEdit = false;
            AllowNew = false;
            AllowRemove = false;
        }

        // -------------------- Methods --------------------

        T IDomainCollection<T>.this[int index] 
        { 
            get 
            {
                throw new IndexOutOfRangeException();        
            } 
        }

        /// <summary>
        /// Only the interface Add is blocked here. It throws with the Messages.CannotAddAnItem
        /// text.
        /// </summary>
        void IDomainCollection<T>.Add(T item)
        {
            throw new Exception(Messages.CannotAddAnItem);
        }

        /// <summary>
        /// Always null, because the collection belongs to no object.
        /// </summary>
        public IDomainBase Parent 
        { 
            get 
            { 
                return null; 
            } 
        }

        public void RemoveItem(IConversation conversation, int index)
        {
            throw new NotSupportedException(GetType().Name + " does not support this method call.");
        }

        public void RemoveItem(T item)
        {
            throw new NotSupportedException(GetType().Name + " does not support this method call.");
        }

        public void Remove(IEnumerable<T> items)
        {
            throw new NotSupportedException(GetType().Name + " does not support this method call.");
        }

        public void Remove(IConversation conversation, object item)
        {
            throw new NotSupportedException(GetType().Name + " does not support this method call.");
        }

        public void Remove(IConversation conversation, object item, IDeleteInstanceStatus deleteInstanceStatus)
        {
            throw new NotSupportedException(GetType().Name + " does not support this method call.");
        }

        /// <summary>
        /// Declared for IChangingList but never raised by this class. The backing field is excluded
        /// from serialization.
        /// </summary>
        [field: NonSerialized]
        public event ListChangingEventHandler ListChanging;
        public void UnbindChild(IPersistable child)
        {
            throw new NotSupportedException(GetType().Name + " does not support this method call.");
        }

        /// <summary>
        /// Forwards to the BindingList property of the same name, so both views of the flag always
        /// agree.
        /// </summary>
        bool IDomainCollection<T>.RaiseListChangedEvents
        {
            get
            {
                return RaiseListChangedEvents;
            }
            set
            {
                RaiseListChangedEvents = value;
            }
        }
    }
}
