/*
 * Contract for a component that queues persistable objects, marks them as new and commits or rolls
 * back against a store it can persist.
 */
using Ixvivex.DomainModel;
using Ixvivex.Persistence;

namespace Ixvivex.Persistence  {
	public interface IPersister {
	    bool CanPersist(IDomainModelStore domainModelStore);
		void Commit(IDomainModelStore domainModelStore);
		void Rollback(IDomainModelStore domainModelStore);
		void Enqueue(IPersistable persistable);
		void Dequeue(IPersistable persistable);
		void MarkAsNew(IPersistable persistable);
	}
}
