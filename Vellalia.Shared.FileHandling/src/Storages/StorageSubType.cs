/*
 * Finer storage kinds than StorageType, listing SharePoint and OneDrive separately.
 */
using Vellalia.Shared.FileHandling.Properties;

namespace Vellalia.Shared.FileHandling.Storages {
    public enum StorageSubType {

        Local,
        Dropbox,
        SharePoint,
        OneDrive,
        GoogleDrive
    }
}
