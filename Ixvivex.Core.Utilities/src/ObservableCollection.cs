/*
 * Wraps a new List in Collection<TItem> so that every set, insert, remove and clear first raises
 * CollectionChanging, where a handler can veto the change by setting Cancel, and only then
 * performs it and raises CollectionChanged. A replacement counts as a Remove of the old item
 * followed by an Add of the new one, and each can be vetoed on its own. A vetoed change returns
 * without throwing, so the caller gets no sign that nothing happened.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Ixvivex.Core.Utilities
{
    public class ObservableCollection<TItem> : Collection<TItem>
    {
        public ObservableCollection( )
          : base( new List<TItem>( ) )
        {
        }

        /// <summary>
        /// The items are copied into a new list, so later changes to the source sequence do not
        /// show here.
        /// </summary>
        public ObservableCollection( IEnumerable<TItem> items )
          : base( new List<TItem>( items ) )
        {
            // No Changing event is raised for the initial items, so they cannot be vetoed.
            this.RaiseCollectionChanged( CollectionChangeType.Set );
        }

        protected override void SetItem( int index, TItem item )
        {
            // Read before the vetoes so both the Removing and Removed events carry the replaced
            // item; an invalid index throws here from the indexer, before any event is raised.
            TItem oldItem = this[ index ];

            // Raise the Removing event, possibly canceling the change
            if ( this.RaiseCollectionChanging( oldItem, CollectionChangeType.Remove ) )
                return;

            // Raise the Adding event, possibly canceling the change
            if ( this.RaiseCollectionChanging( item, CollectionChangeType.Add ) )
                return;

            // Set the item
            base.SetItem( index, item );

            // Raise the removed and added event
            this.RaiseCollectionChanged( oldItem, CollectionChangeType.Remove );
            // If the Add veto cancels, the old item stays in place even though Removing was
            // already raised for it.
            this.RaiseCollectionChanged( item, CollectionChangeType.Add );
        }

        /// <summary>
        /// Both Add and Insert from Collection end up here; a cancelled insert leaves Count
        /// unchanged.
        /// </summary>
        protected override void InsertItem( int index, TItem item )
        {
            // Raise the Adding event, possibly canceling the change
            if ( this.RaiseCollectionChanging( item, CollectionChangeType.Add ) )
                return;

            // Insert the item
            base.InsertItem( index, item );

            // Raise the added event
            this.RaiseCollectionChanged( item, CollectionChangeType.Add );
        }

        protected override void RemoveItem( int index )
        {
            // Read before removal so both events can carry the item; an invalid index throws here
            // before any event.
            TItem item = this[ index ];

            // Raise the Removing event, possibly canceling the change
            if ( this.RaiseCollectionChanging( item, CollectionChangeType.Remove ) )
                return;

            // Remove the item
            base.RemoveItem( index );

            // Raise the removed event
            this.RaiseCollectionChanged( item, CollectionChangeType.Remove );
        }

        /// <summary>
        /// Clear events carry no item, so a handler that needs the outgoing items must read them
        /// from the sender while Clearing is raised.
        /// </summary>
        protected override void ClearItems( )
        {
            // Raise the Clearing event, possibly canceling the change
            if ( this.RaiseCollectionChanging( CollectionChangeType.Clear ) )
                return;

            // Clear the items
            base.ClearItems( );

            // Raise the cleared event
            this.RaiseCollectionChanged( CollectionChangeType.Clear );
        }

        /// <summary>
        /// Backing delegate for the explicit accessors; it is null until the first handler
        /// subscribes.
        /// </summary>
        private EventHandler<CollectionChangedEventArgs<TItem>> m_CollectionChanged;
        public event EventHandler<CollectionChangedEventArgs<TItem>> CollectionChanged
        {
            add { this.m_CollectionChanged += value; }
            remove { this.m_CollectionChanged -= value; }
        }

        protected void RaiseCollectionChanged( CollectionChangeType changedType )
        {
            // The null check skips building event args when nobody is listening.
            if ( this.m_CollectionChanged != null )
                this.m_CollectionChanged( this, new CollectionChangedEventArgs<TItem>( changedType ) );
        }

        protected void RaiseCollectionChanged( TItem item, CollectionChangeType changedType )
        {
            if ( this.m_CollectionChanged != null )
                this.m_CollectionChanged( this, new CollectionChangedEventArgs<TItem>( item, changedType ) );
        }

        private EventHandler<CollectionChangingEventArgs<TItem>> m_CollectionChanging;
        public event EventHandler<CollectionChangingEventArgs<TItem>> CollectionChanging
        {
            add { this.m_CollectionChanging += value; }
            remove { this.m_CollectionChanging -= value; }
        }

        protected bool RaiseCollectionChanging( CollectionChangeType changingType )
        {
            if ( this.m_CollectionChanging != null )
            {
                // Every subscriber gets this same args object, so after all handlers have run,
                // Cancel holds whatever value was set last.
                CollectionChangingEventArgs<TItem> args = new CollectionChangingEventArgs<TItem>( changingType );
                this.m_CollectionChanging( this, args );
                return args.Cancel;
            }

            // With no subscribers, the change always goes ahead.
            return false;
        }

        protected bool RaiseCollectionChanging( TItem item, CollectionChangeType changingType )
        {
            if ( this.m_CollectionChanging != null )
            {
                CollectionChangingEventArgs<TItem> args = new CollectionChangingEventArgs<TItem>( item, changingType );
                this.m_CollectionChanging( this, args );
                return args.Cancel;
            }

            return false;
        }
    }
}
