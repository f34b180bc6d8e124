/*
 * Describes adding or removing one entry in a list-valued property of an item. The constructor and
 * each setter run the same checks before storing anything, so an instance never holds a null
 * entry, a null or empty property name, or an operation other than AddedEntry or RemovedEntry. A
 * failed check throws ArgumentException and keeps the old value. Item and Operation come from the
 * base class and are not checked here.
 */
using System;
using Ixvivex.Core.Utilities;

namespace Ixvivex.DomainModel.MessageBus
{
   public class ItemListPropertyUpdatedEventArgs : ItemChangedEventArgs
   {
      #region Data

      private object m_AffectedEntry;
      private ListPropertyOperation m_ListPropertyOperation;
      private string m_UpdatedProperty;

      #endregion

      #region Properties

      public object AffectedEntry
      {
         get { return m_AffectedEntry; }
         set
         {
            TestAffectedEntry(value);
            m_AffectedEntry = value;
         }
      }

      public ListPropertyOperation ListPropertyOperation
      {
         get { return m_ListPropertyOperation; }
         set
         {
            TestOperation(value);
            m_ListPropertyOperation = value;
         }
      }

      public string UpdateProperty
      {
         get { return m_UpdatedProperty; }
         set
         {
            TestUpdatedProperty(value);
            m_UpdatedProperty = value;
         }
      }
      
      #endregion

      #region Private methods
      
      private void TestOperation(ListPropertyOperation operation)
      {
         // Every ListPropertyOperation value other than AddedEntry and RemovedEntry is rejected.
         if (operation != ListPropertyOperation.AddedEntry && operation != ListPropertyOperation.RemovedEntry)
         {
            throw new ArgumentException("operation");
         }
      }

      private void TestAffectedEntry(object affectedEntry)
      {
         if (affectedEntry == null)
         {
            throw new ArgumentException("affectedEntry");
         }
      }

      private void TestUpdatedProperty(string updatedProperty)
      {
         // Both null and "" are rejected, so an empty property name can never be stored.
         if (string.IsNullOrEmpty(updatedProperty))
         {
            throw new ArgumentException("updatedProperty");
         }
      }
      
      #endregion

      #region Constructors

      public ItemListPropertyUpdatedEventArgs(object item,
                                              string updatedProperty,
                                              ListPropertyOperation listPropertyOperation,
                                              object affectedEntry,
                                              IOperation operation)
         : base(item, operation)
      {
         // The base constructor has already stored item and operation, but all three checks pass
         // before any field of this class is set.
         TestOperation(listPropertyOperation);
         TestAffectedEntry(affectedEntry);
         TestUpdatedProperty(updatedProperty);
         m_UpdatedProperty = updatedProperty;
         m_ListPropertyOperation = listPropertyOperation;
         m_AffectedEntry = affectedEntry;
      }

      #endregion
   }
}
