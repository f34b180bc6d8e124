/*
 * Factory that builds a store configuration from a database file, a kind and a binaryGuids flag.
 */
namespace Ixvivex.Persistence {
	public interface ICreateNHibernateStoreConfiguration {
		NHibernateStoreConfiguration Create(string databaseFilename, string databaseKind, bool binaryGuids);
	}
}
