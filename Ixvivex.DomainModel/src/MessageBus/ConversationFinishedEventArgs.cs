/*
 * Carries the operation of a finished conversation together with the item change events collected
 * in it. Unlike the changed-event arguments, both properties have public setters, so handlers can
 * replace them.
 */
using System;
using System.Collections.Generic;

namespace Ixvivex.DomainModel.MessageBus
{
   public class ConversationFinishedEventArgs : EventArgs
   {
      #region Properties

      public IOperation Operation { get; set; }

      public IEnumerable<ItemChangedEventArgs> Events { get; set; }
      
      #endregion
      
      #region Constructor

      public ConversationFinishedEventArgs(IOperation operation,
                                           IEnumerable<ItemChangedEventArgs> events)
      {
         Operation = operation;
         Events = events;
      }
      
      #endregion
   }
}
