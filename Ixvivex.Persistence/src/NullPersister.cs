/*
 * A persister that accepts every store and does nothing. CanPersist always returns true, and
 * commit, rollback and the queue methods have empty bodies, so no change is written anywhere.
 */
using Ixvivex.DomainModel;

namespace Ixvivex.Persistence
{
	/// <summary>
	/// Represents a <see cref="IPersister"/> implementation that does nothing. 
	/// </summary>
	public class NullPersister : IPersister
	{
		#region Implementation of IPersister

		public bool CanPersist( IDomainModelStore domainModelStore )
		{
			return true;
		}

		public void Commit( IDomainModelStore domainModelStore )
		{
		}
 
		public void Rollback( IDomainModelStore domainModelStore )
		{
		}

		public void Enqueue( IPersistable persistable )
		{
		}

		public void Dequeue( IPersistable persistable )
		{
		}

		public void MarkAsNew( IPersistable persistable )
		{
		}
		#endregion
	}
}
