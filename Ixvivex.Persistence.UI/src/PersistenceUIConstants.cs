namespace Ixvivex.Persistence.UI
{
	public class PersistenceUIConstants
	{
		/// <summary>
		/// Command ids are "ixvivex.persistence.ui.commands." plus a name, for example
		/// "ixvivex.persistence.ui.commands.closeStore".
		/// </summary>
		public const string OpenDatabaseFileCommandId = BundleId + ".commands.openDatabaseFile";

		public const string SimpleNewNHibernateStoreCommandId = BundleId + ".commands.simpleNewNHibernateStore";

		public const string CloseStoreCommandId = BundleId + ".commands.closeStore";

		public const string NewNHibernateStoreCommandId = BundleId + ".commands.newNHibernateStore";

		public const string PreferenceStoreId = BundleId + ".preferences";

		/// <summary>
		/// This id is lower case, unlike Bundle.BundleId, and every command id above is built from
		/// it.
		/// </summary>
		public const string BundleId = "ixvivex.persistence.ui";

		/// <summary>
		/// The id of a string when a file name is required, for example when creating or opening a database.
		/// </summary>
		public const string DatabaseFileNameParameter = "databaseFileName";

		public const string ForceCloseOpenDatabaseParameter = "forceCloseDatabase";

		public const string NHibernateStoreMultiEditableObjectBuilder = "ixvivex.persistence.ui.multiEditableObjectBuilder.nHibernateStore";
		public const string MultiEditableObjectsPlaceholder = "<...>";
	}
}
