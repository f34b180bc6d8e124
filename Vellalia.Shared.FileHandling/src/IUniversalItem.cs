using System;

namespace Vellalia.Shared.FileHandling {
    /// <summary>
    /// This is the common base of files and folders. GetIdentifier may return the same value as
    /// FullPath when a storage has no item ids.
    /// </summary>
    public interface IUniversalItem {

        /// <summary>
        /// Returns the Storage-Type for this UniversalFile
        /// </summary>
        StorageType StorageType { get; }

        /// <summary>
        /// Returns the OwnerId of our IStorageController implementation
        /// </summary>
        string OwnerAccountName { get; }

        /// <summary>
        /// Returns an unique identifier for this storage. If a storage
        /// supports "Item-Ids" return these - otherwise item path
        /// </summary>
        string GetIdentifier();

        /// <summary>
        /// Returns the full path of this item
        /// </summary>
        string FullPath { get; }

    }
}
