/*
 * Clears the configured database list in the persistence preferences. ResetDatabaseSettings looks
 * up the ixvivex.persistence.preferences store from the preference service and checks that its
 * inner preferences are PersistenceSettings. It then replaces Databases with an empty list and
 * saves the store. If either lookup fails, an InvalidOperationException is thrown before anything
 * changes.
 */
using System;
using System.Collections.Generic;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Preference;
using Ixvivex.Persistence.Internal.Resources;

namespace Ixvivex.Persistence.Internal
{
    [Component( typeof( IPersistenceHelper ), typeof( PersistenceHelper ) , "ixvivex.persistence.persistenceHelper", "ixvivex.persistence.internal" )]
    internal sealed class PersistenceHelper : IPersistenceHelper
    {
        private readonly IPreferenceService m_PreferenceService;
        
        public void ResetDatabaseSettings()
        {
            IPreferenceStore persistencePreferenceStore = ResolvePersistencePreferenceStore();
            PersistenceSettings settings = ResolvePersistenceSettings( persistencePreferenceStore );
            settings.Databases = new List<NHibernateStoreConfiguration>();
            // Saving makes the cleared list persist. Without this call only the settings object in
            // memory would change.
            persistencePreferenceStore.Save();
        }

        public PersistenceHelper(IPreferenceService preferenceService)
        {
            m_PreferenceService = preferenceService;
        }

        private IPreferenceStore ResolvePersistencePreferenceStore()
        {
            IPreferenceStore persistencePreferenceStore;

            // If TryGetStore returns false there is no store to reset, so the reset stops here
            // with an exception.
            if (!m_PreferenceService.TryGetStore("ixvivex.persistence.preferences", out persistencePreferenceStore))
            {
                throw new InvalidOperationException(Messages.ResolvePersistencePreferenceStoreNotAvailable);
            }
            return persistencePreferenceStore;
        }

        private static PersistenceSettings ResolvePersistenceSettings(IPreferenceStore store)
        {
            object settings = store.GetInnerPreferences();
            // The is check also rejects null, so a store with no inner preferences throws too.
            if (!(settings is PersistenceSettings))
            {
                throw new InvalidOperationException(Messages.ResolvePersistenceSettingsUnexpectedType);
            }
            return (PersistenceSettings)settings;
        }
    }
}
