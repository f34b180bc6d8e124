#region  USED_INTERFACES
using Ixvivex.Core.Runtime;
#endregion //  USED_INTERFACES

namespace Ixvivex.Persistence  {
	/// <summary>
	/// Interface that allows platform administrators to create instances of NHibernate stores.
	/// This interface is responsible for hiding away the database server type from the user
	/// because the administration only provides the filename for the NHibernate.
	/// </summary>
	public interface INHibernateStoreAdministration {
		/// <summary>
		/// This method initializes a database by identifying its type and taking the necessary measures to
		/// bring it into an initial state. If the database already has been initialized it does nothing.
		/// </summary>
		/// <param name="database">filename of the database</param>
		void InitDatabase(string database);

		/// <summary>
		/// This method will regenerate the database
		/// </summary>
		/// <param name="database">filename to the database</param>
		/// <param name="databaseKind">sent by the NHibernate stack to determine what type of database it is</param>
		void RecreateDatabase(string database, string databaseKind);

		/// <summary>
		/// This method will regenerate the database based on the mapping
		/// of <see cref="IProduct"/> and/or an <see cref="IBundle"/> that is
		/// part of the product.
		/// </summary>
		/// <param name="database">filename to the database</param>
		/// <param name="databaseKind">sent by the NHibernate stack to determine what type of database it is</param>
		/// <param name="product">provides a runtime (assemblies + object instantiation) that is used to determine the mapping</param>
		void RecreateDatabase(string database, string databaseKind, IProduct product);

    /// <summary>
    /// Maps the filename given by the administration to the database file actually used.
    /// </summary>
    string GetRealDatabaseFilename(string database);

    /// <summary>
    /// Builds the default connection string for a database file, so callers need not know the
    /// server type.
    /// </summary>
    string GetDefaultConnectionString(string databaseFileName);

  }
}
