using System;
using System.Collections.Generic;
using Iesi.Collections;

namespace Ixvivex.DomainModel.MessageBus
{
   /// <summary>
   /// Carries, besides the deleted item, the deleted subgraph grouped by type.
   /// </summary>
   public class ItemDeletedEventArgs : ItemChangedEventArgs
   {
      private readonly IDictionary<Type, ISet> m_DeletedSubgraph;

      public ItemDeletedEventArgs(object item,
                                  IOperation operation)
         : base(item, operation)
      {
        // The short constructor supplies an empty dictionary, so DeletedSubgraph is never null
        // here.
        m_DeletedSubgraph = new Dictionary<Type, ISet>();
      }

      public ItemDeletedEventArgs(object item,
                                  IDictionary<Type, ISet> deletedSubgraph,
                                  IOperation operation)
         : base(item, operation)
      {
         // Stored as passed without a copy or null check, so this constructor can leave
         // DeletedSubgraph null.
         m_DeletedSubgraph = deletedSubgraph;
      }

      /// <summary>
      /// The subgraph of what will be deleted to allow for traversal in events.
      /// </summary>
      /// <returns>
      /// A dictionary indexed by <see cref="Type"/> to get subsets of the full
      /// hierarcy being deleted.
      /// </returns>
      public IDictionary<Type, ISet> DeletedSubgraph
      {
         get { return m_DeletedSubgraph; }
      }
   }
}
