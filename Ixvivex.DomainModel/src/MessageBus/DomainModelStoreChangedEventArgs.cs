namespace Ixvivex.DomainModel.MessageBus
{
   using System;

   /// <summary>
   /// Arguments of event <see cref="IDomainModelStore.DomainModelStoreChanged"/>.
   /// </summary>
   public class DomainModelStoreChangedEventArgs : EventArgs
   {
      #region Data

      /// <summary>
      /// Both fields are set only through the private setters in the constructor, so the event data
      /// cannot change after construction.
      /// </summary>
      private DomainModelStoreEventType m_EventType;
      private IDomainModelStore m_AffectedStore;

      #endregion

      #region Constructors

      /// <summary>
      /// Initializes a new instance of <see cref="DomainModelStoreChangedEventArgs"/>.
      /// </summary>
      /// <param name="eventType">The specified domain model store event to
      /// indicate which change was forced.</param>
      /// <param name="affectedStore">The domain model store from which the
      /// event was triggered.</param>
      public DomainModelStoreChangedEventArgs(DomainModelStoreEventType eventType,
                                              IDomainModelStore affectedStore)
      {
         EventType = eventType;
         AffectedStore = affectedStore;
      }

      #endregion

      #region Public properties

      /// <summary>
      /// Specifies why this event was thrown. Which change was.
      /// </summary>
      public DomainModelStoreEventType EventType
      {
         get { return m_EventType; }
         private set { m_EventType = value; }
      }

      /// <summary>
      /// Specifie our which domain model store this event was thrown from.
      /// </summary>
      public IDomainModelStore AffectedStore
      {
         get { return m_AffectedStore; }
         private set { m_AffectedStore = value; }
      }

      #endregion
   }
}
