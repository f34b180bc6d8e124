#region  USED_NAMESPACES
using System.Collections;
using System.Collections.Generic;
#endregion //  USED_NAMESPACES

namespace Ixvivex.Persistence  {
		/// <summary>
		/// This interface marks a class that does work with a NHibernate Store.
		/// It is used to determine what kind of NHibernate store provider can be used to provide
		/// access to a store.
		/// </summary>
    public interface INHibernateStoreConsumer {
			/// <summary>
			/// Determines the names of the mapping files that
			/// are required by the consumer to perform its work with the store.
			/// </summary>
			IList<string> RequiredMappings { get; }

			/// <summary>
			/// describes for what purpose a consumer wants to use the store.
			/// </summary>
			IList<string> StoreTags { get; }
		}
}
