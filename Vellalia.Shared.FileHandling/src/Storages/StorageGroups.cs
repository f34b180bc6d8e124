/*
 * Separates local storage from cloud storage.
 */
using Vellalia.Shared.FileHandling.Properties;

namespace Vellalia.Shared.FileHandling.Storages {
    public enum StorageGroups {

        Local,
        Cloud
    }

}
