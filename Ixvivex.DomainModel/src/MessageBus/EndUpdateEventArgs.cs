namespace Ixvivex.DomainModel.MessageBus
{
   using System;   

   /// <summary>
   /// Arguments of <see cref="IDomainModelStore.EndUpdate"/> update event.
   /// </summary>
   public class EndUpdateEventArgs : EventArgs
   {
      #region Data

      /// <summary>
      /// Provides information about the success of an
      /// domain model store update.
      /// </summary>
      private IOperation m_UpdateStatus;

      #endregion
      
      #region Constructor

      /// <summary>
      /// Initializes a new instance of <see cref="EndUpdateEventArgs"/>.
      /// </summary>
      /// <param name="updateStatus">
      /// Updating status of the domain model store.
      /// </param>
      public EndUpdateEventArgs(IOperation updateStatus)
      {
         m_UpdateStatus = updateStatus;
      }

      #endregion

      #region Properties

      /// <summary>
      /// Specifies the status of the update.
      /// </summary>
      public IOperation UpdateStatus
      {
         get { return m_UpdateStatus; }
      }

      #endregion
   }
}
