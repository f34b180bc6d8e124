/*
 * Base of the item events: it holds the affected object and its operation. The created, updated
 * and list-update event arguments all extend it.
 */
using System;

namespace Ixvivex.DomainModel.MessageBus
{
   public class ItemChangedEventArgs : EventArgs
   {
      #region Public Properties

      public IOperation Operation { get; set; }

      public object Item { get; set; }

      #endregion

      #region Constructor

      public ItemChangedEventArgs(object item,
                                  IOperation operation)
      {
         Item = item;
         Operation = operation;
      }
      
      #endregion
   }
}
