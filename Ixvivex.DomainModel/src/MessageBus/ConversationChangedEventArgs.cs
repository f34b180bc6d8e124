/*
 * Pairs the operation in which a conversation changed with the single item change event behind it.
 * Both values are set only through the constructor and are not checked.
 */
using System;

namespace Ixvivex.DomainModel.MessageBus
{
   /// <summary>
   /// Contains information about conversation changes in the application.
   /// </summary>
   public class ConversationChangedEventArgs : EventArgs
   {
      #region Constructor

      public ConversationChangedEventArgs(IOperation operation,
                                          ItemChangedEventArgs eventArgs)
      {
         Operation = operation;
         Event = eventArgs;
      }
      
      #endregion

      #region Public Properties

      public IOperation Operation { get; private set; }

      public ItemChangedEventArgs Event { get; private set; }
      
      #endregion
   }
}
