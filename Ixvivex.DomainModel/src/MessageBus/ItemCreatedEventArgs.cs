/*
 * Marks an item as newly created; it adds no data beyond the base class.
 */
namespace Ixvivex.DomainModel.MessageBus
{
   public class ItemCreatedEventArgs : ItemChangedEventArgs
   {
      public ItemCreatedEventArgs(object item,
                                  IOperation operation)
         : base(item, operation)
      {
      }
   }
}
