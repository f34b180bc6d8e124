/*
 * Contract for a service that holds store providers and the stores built with them, with ways to
 * add, remove, build and look up stores, plus a StoreCreated event.
 */
#region  USED_NAMESPACES
using System;
using System.Collections;
using Ixvivex.Core.Runtime;
using Ixvivex.DomainModel;
using Ixvivex.DomainModel.MessageBus;
using System.Collections.Generic;
using Iesi.Collections;
#endregion //  USED_NAMESPACES

namespace Ixvivex.Persistence  {
	public interface IPersistenceService {
		#region StoreProvider
		ICollection<INHibernateStoreProvider> StoreProviders { get; }
		void AddStoreProvider(INHibernateStoreProvider provider);
		void RemoveStoreProvider(INHibernateStoreProvider provider);
		#endregion

		#region StoreLifecycle
		ICollection<INHibernateStore> Stores { get; }

		/// <summary>
		/// The TryAddStore overloads report success as a bool; the overloads with out parameters
		/// also return a message, and one also returns the store.
		/// </summary>
		bool TryAddStore(INHibernateStore store, out string message);

		bool TryAddStore(NHibernateStoreConfiguration configuration);

		void RemoveStore(INHibernateStore store);

		bool ContainsStore(INHibernateStore store);

		/// <summary>
		/// Builds a store from a given provider and configuration, passing out both the store and a
		/// message alongside the bool result.
		/// </summary>
		bool BuildNewStore(INHibernateStoreProvider provider, NHibernateStoreConfiguration configuration,
			              out INHibernateStore store, out string message);

		INHibernateStore GetConfiguredStore(string extensionId);
		
		bool TryAddStore(NHibernateStoreConfiguration configuration, out INHibernateStore store, out string message);

		event EventHandler<DomainModelStoreChangedEventArgs> StoreCreated;
		#endregion
	}
}
