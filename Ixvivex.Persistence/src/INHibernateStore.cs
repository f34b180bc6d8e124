using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Ixvivex.Core.Caching.Xml;
using Ixvivex.Core.Performance;
using Ixvivex.Core.Runtime;
using Ixvivex.DomainModel;
using NHibernate.Context;
using Ixvivex.DomainModel.MessageBus;
using Iesi.Collections;
using NHibernate;
using NHibernate.Engine;
using NHibernate.Type;

namespace Ixvivex.Persistence {
	/// <summary>
	/// A domain store backed by NHibernate that also reports performance statistics and takes part
	/// in sync.
	/// </summary>
	public interface INHibernateStore :
                                        IDomainModelStore,
                                        IPersistencePerformanceStatistics,
                                        ISyncable,
                                        IDisposable
	{
		NHibernateStoreConfiguration Configuration { get; }

		ICollection<Type> PersistentTypes { get; }

		#region State
		/// <summary>
		/// Current lifecycle state. Callers can check it before starting work on a closing or
		/// disposed store.
		/// </summary>
		DomainModelStoreState State { get; }
		#endregion
		#region Infrastructure
		IObjectBuilderService ObjectBuilderService { get; set; }
		IExtensionRegistry ExtensionRegistry { get; set; }
		#endregion
		DatabaseMetaInformation DatabaseMetadata { get; }

		IDictionary<string, NHibernate.Metadata.IClassMetadata> ClassMetaData { get; }

		#region Configuration
		/// <summary>
		/// IsConfigurationValid lets a configuration be checked without applying it.
		/// </summary>
		void Configure(NHibernateStoreConfiguration configuration);

		bool IsConfigurationValid(NHibernateStoreConfiguration configuration);
		#endregion
		#region DeleteRule
		/// <summary>
		/// Rules added here, by generic type or as IDeleteRule, are what GetDeleteRules returns for
		/// a domain type.
		/// </summary>
		void AddDeleteRule<TDomainObject>(DeleteRule<TDomainObject> rule);
		void AddDeleteRule(IDeleteRule rule);
		IList<IDeleteRule> GetDeleteRules<TDomainObject>();
		#endregion

		string RightTag { get; set; }

		void AddDomainRepository(IDomainRepository domainRepository);

		#region Repository
		/// <summary>
		/// The Try variant reports absence through its return value. Both look the repository up by
		/// id and cast it to TRepository.
		/// </summary>
		bool TryGetDomainRepository<TRepository>(string id, out TRepository foundRepository) where TRepository : IDomainRepository;
		TRepository GetDomainRepository<TRepository>(string id) where TRepository : IDomainRepository;
		#endregion

		int ExecuteSqlStatements(IEnumerable<string> statements);

		int ExecuteSqlStatement(string statement);

		int ExecuteSqlStatements(IEnumerable<string> statements,
			Action statementExecuted);

		object ExecuteSqlScalar(string sql);

		IDbCommand GetDbCommand(string statement);

		ISQLQuery CreateSqlQuery(string query);

		void VacuumDatabase();

		/// <summary>
		/// Disable default Version check when one wants to update a database
		/// </summary>
		/// <returns></returns>
		IDisposable DisableVersionCheckForDatabaseUpdate();
		#region CreateCriteria
		/// <summary>
		/// The overloads without a conversation use the store itself; those with one query inside
		/// that conversation.
		/// </summary>
		ICriteria CreateCriteria(Type type);
		ICriteria CreateCriteria<T>();

		ICriteria CreateCriteria(IReadOnlyConversation conversation, Type type);
		ICriteria CreateCriteria<T>(IReadOnlyConversation conversation);

		#endregion

    /// <summary>
    /// Create backup with filename suffix in database folder.
    /// The backup file will be renamed to $"{database filename}_{filename suffix}.bak"
    /// </summary>
    /// <param name="filenameSuffix"></param>
    /// <returns>Absolute filename of the backup file</returns>
    string CreateBackup(string filenameSuffix);

    /// <summary>
    /// Create the backup in sub folder.
    /// The backup file will be renamed to "&lt;relativePath&gt;\&lt;filename&gt;_&lt;filename suffix&gt;.bak".
    /// This method does create the sub path if missing.
    /// </summary>
    /// <param name="filenameSuffix"></param>
    /// <param name="backupSubFolderName"></param>
    /// <returns>Absolute filename of the backup file</returns>
    string CreateBackupInSubFolder(string filenameSuffix, string backupSubFolderName);

		#region Query
		/// <summary>
		/// LINQ entry point over the persistent type T.
		/// </summary>
		IQueryable<T> Query<T>();
		#endregion

		#region DatabaseInfo-Handling

		/// <summary>
		/// Returns the current database info.
		/// </summary>
		/// <returns></returns>
		/// <remarks>If the store has an original database info, this one will be returned.</remarks>
		IDatabaseInfo GetCurrentDatabaseInfo();

		/// <summary>
		/// When present, this original info takes precedence over the current one in
		/// GetCurrentDatabaseInfo.
		/// </summary>
		IDatabaseInfo GetOriginalDatabaseInfo();

		/// <summary>
		/// Changes the database info for the component; backupStrategy governs the store backup.
		/// </summary>
		void ChangeDatabaseInfo(string component, CreateStoreBackupStrategy backupStrategy);
		
		void FreezeDatabaseInfo();

		#endregion
	}
}
