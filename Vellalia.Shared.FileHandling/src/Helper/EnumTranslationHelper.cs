/*
 * Maps storage types and subtypes to display names from the resources. The subtype overload gives
 * SharePoint and OneDrive separate names, while the type overload gives them one combined name.
 */
using Vellalia.Shared.FileHandling.Properties;
using Vellalia.Shared.FileHandling.Storages;

namespace Vellalia.Shared.FileHandling.Helper
{
    /// <summary>
    /// Display names of the storage types.
    /// </summary>
    public static class EnumTranslationHelper
    {
        /// <summary>
        /// Any value other than Local, Dropbox and GoogleDrive falls to the default and gets the
        /// combined SharePoint and OneDrive name.
        /// </summary>
        public static string GetText(StorageType storageType)
        {
            switch (storageType)
            {
                case StorageType.Local:
                    return Resources.DisplayNameStorageLocal;
                case StorageType.Dropbox:
                    return Resources.DisplayNameStorageDropbox;
                case StorageType.GoogleDrive:
                    return Resources.DisplayNameStorageGoogleDrive;
                default:
                    return Resources.DisplayNameStorageSharePointOneDrive;
            }
        }

        /// <summary>
        /// Works like the StorageType overload, except that SharePoint has its own name. Every
        /// other unlisted subtype, not only OneDrive, falls to the default and gets the OneDrive
        /// name.
        /// </summary>
        public static string GetText(StorageSubType subType)
        {
            switch (subType)
            {
                case StorageSubType.Local:
                    return Resources.DisplayNameStorageLocal;
                case StorageSubType.Dropbox:
                    return Resources.DisplayNameStorageDropbox;
                case StorageSubType.GoogleDrive:
                    return Resources.DisplayNameStorageGoogleDrive;
                case StorageSubType.SharePoint:
                    return Resources.DisplayNameStorageSharePoint;
                default:
                    return Resources.DisplayNameStorageOneDrive;
            }
        }
    }
}
