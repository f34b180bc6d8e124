using Ixvivex.Core.Utilities;

namespace Ixvivex.Persistence
{
	/// <summary>
	/// 	Represents settings that are configurable per application configuration file.
	/// </summary>
	public static class PersistenceConfigurableSettings
	{
		#region Defaults

		private const string DefaultDatabaseFileName = "database";
		private const string DefaultFileExtension = ".fdb";
		/// <summary>
		/// Must agree with DefaultFileExtension. They are separate keys, so overriding one does not
		/// change the other.
		/// </summary>
		private const string DefaultFileDialogFilter = "Database (*.fdb)|*.fdb";
		private const string DefaultDatabaseSynonymForGui = "database file";

		#endregion

		#region Key names

		/// <summary>
		/// Full keys read like "Ixvivex.Persistence.Configuration.ReadOnlyMode"; renaming any of
		/// them breaks existing configuration files.
		/// </summary>
		private const string KeyBase = "Ixvivex.Persistence.Configuration.";
		private const string DatabaseBaseFilenameKeyName = KeyBase + "DatabaseBaseFilename";
		private const string DatabaseFileExtensionKeyName = KeyBase + "DatabaseFileExtension";
		private const string DatabaseFileDialogFilterKeyName = KeyBase + "DatabaseFileDialogFilter";
		private const string SaveDatabasesInMyDocumentsKeyName = KeyBase + "SaveDatabasesInMyDocuments";
		private const string MyDocumentsSubDirectoryKeyName = KeyBase + "MyDocumentsSubDirectory";
		private const string DatabaseSynonymForGuiKeyName = KeyBase + "DatabaseSynonymForGui";

		private const string DatabaseSetupScriptKeyName = KeyBase + "DatabaseSetupScript";

		private const string VerifyDatabaseSchemaVersionKeyName = KeyBase + "VerifyDatabaseSchemaVersion";
		private const string ReadOnlyModeKeyName = KeyBase + "ReadOnlyMode";
		private const string OrderSqlStatementsKeyName = KeyBase + "OrderSqlStatements";
		private const string DetectAlreadyInitializedDomainObjectsKeyName = KeyBase + "DetectAlreadyInitializedDomainObjects";
		private const string FilterMappingsAccordingToDatabaseKindKeyName = KeyBase + "FilterMappingsAccordingToDatabaseKind";
		private const string SnapshotDataPerDefaultKeyName = KeyBase + "SnapshotDataPerDefault";


		#endregion

		/// <summary>
		/// Every access calls Utils.ReadAppSetting again; nothing is cached here.
		/// </summary>
		public static string GetDefaultDatabaseBaseFilename => Utils.ReadAppSetting(DatabaseBaseFilenameKeyName, DefaultDatabaseFileName);

		public static string GetDefaultDatabaseFileExtension => Utils.ReadAppSetting(DatabaseFileExtensionKeyName, DefaultFileExtension);

		public static string GetDefaultDatabaseFileDialogFilter => Utils.ReadAppSetting(DatabaseFileDialogFilterKeyName, DefaultFileDialogFilter);

		public static bool SaveDatabasesInMyDocuments => Utils.ReadAppSetting(SaveDatabasesInMyDocumentsKeyName, false);

		public static string GetMyDocumentsSubDirectory => Utils.ReadAppSetting(MyDocumentsSubDirectoryKeyName, string.Empty);

		public static string GetDatabaseSynonymForGui => Utils.ReadAppSetting(DatabaseSynonymForGuiKeyName, DefaultDatabaseSynonymForGui);

		public static string GetDatabaseSetupScript => Utils.ReadAppSetting(DatabaseSetupScriptKeyName, string.Empty);

		public static bool GetVerifyDatabaseSchemaVersion => Utils.ReadAppSetting(VerifyDatabaseSchemaVersionKeyName, false);

		/// <summary>
		/// When enabled a new store instance will take all already existing objects in a store instance and "steal" them. They will be initialized
		/// with the store where they were created. The flag is named "detect" because this will work only for BitString implementations.
		/// </summary>
		public static bool DetectAlreadyInitializedDomainObjects => Utils.ReadAppSetting(DetectAlreadyInitializedDomainObjectsKeyName, false);

		/// <summary>
		/// When enabled a NHibernateStore will try to load only those mappings that fit the provided database kind.
		/// That means if a the storeProvider is initialized with a other kind of assembly, the mappings will not be loaded.
		/// </summary>
		public static bool FilterMappingsAccordingToDatabaseKind => Utils.ReadAppSetting(FilterMappingsAccordingToDatabaseKindKeyName, false);

		/// <summary>
		/// These two default to true; every other flag here defaults to false.
		/// </summary>
		public static bool SnapshotDataPerDefault => Utils.ReadAppSetting(SnapshotDataPerDefaultKeyName, true);
		public static bool ReadOnlyMode => Utils.ReadAppSetting(ReadOnlyModeKeyName, false);

		/// <summary>
		/// Informs if the Sql statements executed by the NHibernate framework
		/// shall be ordered from most common to least common.
		/// </summary>
		/// <remarks>
		/// For performance reasons try to set this property to true when possible.
		/// See more details here: https://nhibernate.jira.com/secure/attachment/12685/codecomparer_demonstration_sample.pdf
		/// </remarks>
		public static bool OrderSqlStatements => Utils.ReadAppSetting(OrderSqlStatementsKeyName, true);
	}
}
