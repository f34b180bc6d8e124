using System;
using System.Collections.Generic;
using System.Diagnostics;
using Ixvivex.Core.Utilities;
using Ixvivex.DomainModel.MessageBus;

namespace Ixvivex.DomainModel
{
   /// <summary>
   /// Collects created and deleted item events while the message bus is inside a transaction and
   /// hands each kind to its handler in one batch once the outermost transaction ends.
   /// </summary>
   public class MessageBusTracker : IDisposable
   {
      #region Member Data

      /// <summary>
      /// Receives whether either handler reported changes to the object graph; called even when a
      /// handler throws.
      /// </summary>
      private readonly Action<bool> m_AfterApplyChanges;
      private readonly List<ItemCreatedEventArgs> m_ItemCreatedEvents = new List<ItemCreatedEventArgs>();
      private readonly List<ItemDeletedEventArgs> m_ItemDeletedEvents = new List<ItemDeletedEventArgs>();
      private readonly Action m_BeforeApplyChanges;
      private readonly IMessageBus m_MessageBus;
      /// <summary>
      /// Depth of nested BeginUpdate/EndUpdate pairs; only the step from 1 to 0 applies the
      /// collected changes.
      /// </summary>
      private int m_MessageBusTransactionCount;
      /// <summary>
      /// The defaults reject every event and report no changes, so a kind that is not tracked
      /// yields an empty batch and does not count as a change.
      /// </summary>
      private Func<ItemCreatedEventArgs, bool> m_TrackItemCreatedEventFilter = args => false;

      private Func<IEnumerable<ItemCreatedEventArgs>, bool> m_TrackItemCreatedEventHandler = args => false;
      private Func<ItemDeletedEventArgs, bool> m_TrackItemDeletedEventFilter = args => false;
      private Func<IEnumerable<ItemDeletedEventArgs>, bool> m_TrackItemDeletedEventHandler = args => false;
      private bool m_TrackItemCreatedEvents;
      private bool m_TrackItemDeletedEvents;
      private bool m_TransactionsAreTracked;

      #endregion

      /// <summary>
      /// All three arguments are required; the callbacks wrap every batch that is applied.
      /// </summary>
      public MessageBusTracker([NotNull] IMessageBus messageBus,
                               [NotNull] Action beforeApplyChanges,
                               [NotNull] Action<bool> afterApplyChanges)
      {
         if (messageBus == null)
         {
            throw new ArgumentNullException("messageBus");
         }
         if (beforeApplyChanges == null)
         {
            throw new ArgumentNullException("beforeApplyChanges");
         }
         if (afterApplyChanges == null)
         {
            throw new ArgumentNullException("afterApplyChanges");
         }
         m_MessageBus = messageBus;
         m_BeforeApplyChanges = beforeApplyChanges;
         m_AfterApplyChanges = afterApplyChanges;
      }

      /// <summary>
      /// Indicates whether the message bus is currently in a transaction.
      /// </summary>
      private bool MessageBusIsInTransaction
      {
         get { return m_MessageBusTransactionCount > 0; }
      }

      /// <summary>
      /// Cleans up resources when objects are released.
      /// </summary>
      public void Dispose()
      {
         // The buffers are cleared before the transaction check, so events queued so far are
         // dropped even when disposal then throws.
         m_ItemDeletedEvents.Clear();
         m_ItemCreatedEvents.Clear();
         if (MessageBusIsInTransaction)
         {
            throw new InvalidOperationException("Cannot dispose message bus change tracker while message bus is in transaction.");
         }
         // Unsubscribes only from the events that were subscribed to, so a tracker that was never
         // configured leaves the bus untouched.
         if (m_TrackItemCreatedEvents)
         {
            m_MessageBus.ItemCreated -= MessageBusItemCreated;
         }
         if (m_TrackItemDeletedEvents)
         {
            m_MessageBus.ItemDeleted -= MessageBusItemDeleted;
         }
         if (m_TransactionsAreTracked)
         {
            m_MessageBus.BeginUpdate -= MessageBusOnBeginUpdate;
            m_MessageBus.EndUpdate -= MessageBusOnEndUpdate;
         }
      }

      /// <summary>
      /// Configures the tracker for reacting on created objects.
      /// </summary>
      /// <param name="filter">A function that filters which events shall be collected.</param>
      /// <param name="handler">
      /// A function that is called after the batch of events is completed with the list of created events as parameter which returns whether changes were made to the object graph.
      /// </param>
      public void TrackCreations([NotNull] Func<ItemCreatedEventArgs, bool> filter,
                                 [NotNull] Func<IEnumerable<ItemCreatedEventArgs>, bool> handler)
      {
         if (filter == null)
         {
            throw new ArgumentNullException("filter");
         }
         if (handler == null)
         {
            throw new ArgumentNullException("handler");
         }
         if (m_TrackItemCreatedEvents)
         {
            throw new InvalidOperationException("Tracking item created events is already enabled.");
         }
         EnsureTransactionsAreTracked();
         m_TrackItemCreatedEvents = true;
         m_TrackItemCreatedEventFilter = filter;
         m_TrackItemCreatedEventHandler = handler;
         m_MessageBus.ItemCreated += MessageBusItemCreated;
      }

      /// <summary>
      /// Configures the tracker for reacting on deleted objects.
      /// </summary>
      /// <param name="filter">A function that filters which events shall be collected.</param>
      /// <param name="handler">
      /// A function that is called after the batch of events is completed with the list of deleted events as parameter which returns whether changes were made to the object graph.
      /// </param>
      public void TrackDeletions([NotNull] Func<ItemDeletedEventArgs, bool> filter,
                                 [NotNull] Func<IEnumerable<ItemDeletedEventArgs>, bool> handler)
      {
         if (filter == null)
         {
            throw new ArgumentNullException("filter");
         }
         if (handler == null)
         {
            throw new ArgumentNullException("handler");
         }
         if (m_TrackItemDeletedEvents)
         {
            throw new InvalidOperationException("Tracking item deleted events is already enabled.");
         }
         EnsureTransactionsAreTracked();
         m_TrackItemDeletedEvents = true;
         m_TrackItemDeletedEventFilter = filter;
         m_TrackItemDeletedEventHandler = handler;
         m_MessageBus.ItemDeleted += MessageBusItemDeleted;
      }

      /// <summary>
      /// Makes sure the transaction events are tracked.
      /// </summary>
      private void EnsureTransactionsAreTracked()
      {
         if (m_TransactionsAreTracked)
         {
            return;
         }
         m_TransactionsAreTracked = true;
         m_MessageBus.BeginUpdate += MessageBusOnBeginUpdate;
         m_MessageBus.EndUpdate += MessageBusOnEndUpdate;
      }

      /// <summary>
      /// Called when an update in the domain model data store is started.
      /// </summary>
      private void MessageBusOnBeginUpdate(object sender,
                                           BeginUpdateEventArgs beginUpdateEventArgs)
      {
         Trace.Assert(m_MessageBusTransactionCount >= 0);
         m_MessageBusTransactionCount++;
      }

      /// <summary>
      /// Called when an update in the domain model data store has finished.
      /// </summary>
      private void MessageBusOnEndUpdate(object sender,
                                         EndUpdateEventArgs endUpdateEventArgs)
      {
         Trace.Assert(MessageBusIsInTransaction);
         m_MessageBusTransactionCount--;
         // Nested transactions are flattened: with BeginUpdate, BeginUpdate, EndUpdate the count
         // is 1 and nothing is applied until the second EndUpdate.
         if (m_MessageBusTransactionCount == 0)
         {
            ApplyChanges();
         }
      }

      /// <summary>
      /// Deals with all items that were created or deleted during the transaction.
      /// </summary>
      private void ApplyChanges()
      {
         var madeChanges = false;
         m_BeforeApplyChanges();
         try
         {
            // The non-short-circuit "|=" makes the creation handler run even when the deletion
            // handler has already reported changes.
            madeChanges |= m_TrackItemDeletedEventHandler(m_ItemDeletedEvents);
            madeChanges |= m_TrackItemCreatedEventHandler(m_ItemCreatedEvents);
         }
         finally
         {
            m_ItemDeletedEvents.Clear();
            m_ItemCreatedEvents.Clear();
            m_AfterApplyChanges(madeChanges);
         }
      }

      /// <summary>
      /// Called when a domain object was deleted.
      /// </summary>
      private void MessageBusItemDeleted(object sender,
                                         ItemDeletedEventArgs e)
      {
         // Deletions are expected only inside a transaction; the filter decides whether the event
         // joins the batch.
         Trace.Assert(MessageBusIsInTransaction);
         if (m_TrackItemDeletedEventFilter(e))
         {
            m_ItemDeletedEvents.Add(e);
         }
      }

      /// <summary>
      /// Called when a domain object was created.
      /// </summary>
      private void MessageBusItemCreated(object sender,
                                         ItemCreatedEventArgs e)
      {
         // Creations are expected only inside a transaction; the filter decides whether the event
         // joins the batch.
         Trace.Assert(MessageBusIsInTransaction);
         if (m_TrackItemCreatedEventFilter(e))
         {
            m_ItemCreatedEvents.Add(e);
         }
      }
   }
}
