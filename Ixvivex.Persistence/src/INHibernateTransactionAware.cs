/*
 * Contract for objects that start an NHibernate transaction at a chosen isolation level.
 */
using System.Data;
using NHibernate;

namespace Ixvivex.Persistence {
	public interface INHibernateTransactionAware {
		NHibernate.ITransaction BeginTransaction(IsolationLevel isolationLevel);
	}
}
