/*
 * Central string and number constants for the persistence bundle: ids, extension points, XML
 * names, logger names and SQL delimiters. Most ids are built from BundleId, so changing it renames
 * them at compile time.
 */
using System;

namespace Ixvivex.Persistence {

	public static class Constants {
		public const string UnselectParameter = "unselect";
		public const string BundleId = "ixvivex.persistence";
		/// <summary>
		/// Derived ids are concatenated, e.g. "ixvivex.persistence" + ".persistenceService".
		/// Changing BundleId renames every derived id.
		/// </summary>
		public const string PersistenceServiceId = Constants.BundleId + ".persistenceService";
		public const string PersistencePreferenceStoreId = Constants.BundleId + ".preferences";
		public const string NHibernateStoreProviderContributionPointId = Constants.BundleId + ".nhibernateStoreProviderPoint";
		public const string XmlNHibernateStoreConfigurationSchemaResource = "ixvivex.Persistence.Schemas.NHibernateStoreConfiguration.xsd";

		/// <summary>
		/// A literal rather than one built from BundleId, so a BundleId rename leaves it unchanged.
		/// </summary>
		public const string DatabaseSchemaVersionId = "ixvivex.platform.persistence.internal.databaseschemaversion";
		public const string DatabaseSchemaVersionXmlElementName = "databaseschemaversion";
		public const string DatabaseSchemaVersionComponentPropertyName = "Component";
		public const string DatabaseSchemaVersionVersionPropertyName = "Version";

		public const string PersistenceHelper = "ixvivex.persistence.persistenceHelper";
		public static class Points {
			/// <summary>
			/// Unlike the points below it builds on BundleId directly, giving
			/// "ixvivex.persistence.persisterPoint".
			/// </summary>
			public const string PersisterPoint = Constants.BundleId + ".persisterPoint";
			/// <summary>
			/// Built on PersistenceServiceId, giving
			/// "ixvivex.persistence.persistenceService.deleteRulePoint". DeleteRuleAttribute
			/// registers here.
			/// </summary>
			public const string DeleteRulePoint = Constants.PersistenceServiceId + ".deleteRulePoint";

			public const string DomainRegistryPointId = Constants.PersistenceServiceId + ".storePoint";
			/// <summary>
			/// Resolves to "ixvivex.persistence.persistenceService.storeValidationPoint";
			/// Extensions.UseStoreValidator registers validators here.
			/// </summary>
			public const string StoreValidationPoint = Constants.PersistenceServiceId + ".storeValidationPoint";
		}

		public static class LoggerName {
			public const string NHibernate = "NHibernate";
		}

		public const string DeleteRevisionPropertyName = "DeleteRevision";

		public const string SqlStatementDelimiter = ";";
		public const string MaskedSqlStatementDelimiter = "^";
		public const Int32 MaxLimitVariableNumber = 998;
	}
}
