/*
 * Records one property change on an item: the property name with its old and new values. All three
 * can be set freely and none is checked. Localizable(false) marks the property name as text that
 * is not meant for translation.
 */
using System.ComponentModel;
using Ixvivex.Core.Utilities;

namespace Ixvivex.DomainModel.MessageBus
{
   public class ItemUpdatedEventArgs : ItemChangedEventArgs
   {
      #region Properties

      [Localizable(false)]
      public string UpdateProperty { get; set; }

      public object OldValue { get; set; }

      public object NewValue { get; set; }

      #endregion

      #region Constructors

      public ItemUpdatedEventArgs(object item,
                                  string updatedProperty,
                                  object oldValue,
                                  object newValue,
                                  IOperation operation)
         : base(item, operation)
      {
         UpdateProperty = updatedProperty;
         OldValue = oldValue;
         NewValue = newValue;
      }
      
      #endregion
   }
}
