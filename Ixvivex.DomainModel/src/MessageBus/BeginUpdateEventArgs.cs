namespace Ixvivex.DomainModel.MessageBus
{
   using System;

   /// <summary>
   /// Arguments of the begin update event.
   /// </summary>
   public class BeginUpdateEventArgs : EventArgs
   {
      #region Data

      /// <summary>
      /// The operation in which the update begins; it may be null because the constructor does not
      /// check it.
      /// </summary>
      private IOperation m_UpdateStatus;

      #endregion

      #region Constructor

      /// <summary>
      /// Initializes a new instance of <see cref="BeginUpdateEventArgs"/>.
      /// </summary>
      /// <param name="updateStatus">
      /// The updateStatus of the update event.
      /// </param>
      public BeginUpdateEventArgs(IOperation updateStatus)
      {
         m_UpdateStatus = updateStatus;
      }

      #endregion

      #region Public Properties

      /// <summary>
      /// Specifies the updateStatus of the update.
      /// </summary>
      public IOperation UpdateStatus
      {
         get { return m_UpdateStatus; }
      }

      #endregion
   }
}
