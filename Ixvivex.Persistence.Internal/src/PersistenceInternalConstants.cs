namespace Ixvivex.Persistence.Internal
{
    using Core.Runtime;

    /// <summary>
    /// Declares the "ixvivex.persistence.persisterPoint" extension point, which belongs to the
    /// bundle named by BundleId. The nested constants give extension ids for the Firebird store,
    /// the SQLite store and the NHibernate configuration factory. The Firebird id equals
    /// FirebirdStore.Id, so the two strings must change together.
    /// </summary>
    [ExtensionPoint("ixvivex.persistence.persisterPoint", "ixvivex.persistence.internal")]
    public static class PersistenceInternalConstants
    {
        #region Constants

        public const string BundleId = "ixvivex.persistence.internal";
        public const string FirebirdStoreExtensionId = "ixvivex.persistence.database.firebirdStore";
        public const string SQLiteStoreExtensionId = "ixvivex.persistence.database.sqliteStore";
        public const string NHibernateConfigurationFactoryExtensionId = "ixvivex.persistence.database.nHibernateConfigurationFactory";
        public const string DefaultConversationName = "";

        #endregion

        #region Other

        public static class Components
        {
            #region Constants

            /// <summary>
            /// These are component ids for obtaining a domain repository and for running within a
            /// conversation.
            /// </summary>
            public const string GetDomainRepository = "ixvivex.persistence.internal.getDomainRepository";
            public const string InConversation = "ixvivex.persistence.internal.inConversation";

            #endregion
        }

        #endregion
    }
}
