/*
 * Lets the domain model service see the persistence service's stores, registered as an extension.
 * GetStores copies the service's stores into a new list of IDomainModelStore. RemoveStore passes a
 * removal to the service only when the store is an INHibernateStore.
 */
using System.Collections.Generic;
using Ixvivex.Core.Runtime;
using Ixvivex.DomainModel;

namespace Ixvivex.Persistence.Internal
{
    [Extension( ExtensionId, "ixvivex.persistence.internal", "ixvivex.domainmodelservice.modelstorepoint", typeof( PersistenceDomainStoreProvider ) )]
    internal sealed class PersistenceDomainStoreProvider : IDomainModelStoreProvider
    {
        public const string ExtensionId = "ixvivex.persistence.internal.persistencedomainstoreprovider";

        private readonly IPersistenceService m_PersistenceService;

        public IPersistenceService PersistenceService
        {
            get { return m_PersistenceService; }
        }

        public PersistenceDomainStoreProvider( IPersistenceService persistenceService )
        {
            m_PersistenceService = persistenceService;
        }

        public IList<IDomainModelStore> GetStores()
        {
            // A new list is built on each call, so changes a caller makes to it do not affect the
            // service.
            IList< IDomainModelStore > stores = new List<IDomainModelStore>();
            foreach ( INHibernateStore store in PersistenceService.Stores )
            {
                stores.Add(store);
            }
            return stores;
        }

        public void RemoveStore(IDomainModelStore store)
        {
            INHibernateStore persistenceStore = store as INHibernateStore;
            // A null store, or one that is not an INHibernateStore, is silently ignored.
            if (persistenceStore == null)
            {
                return;
            }
            m_PersistenceService.RemoveStore(persistenceStore);
        }
    }
}
