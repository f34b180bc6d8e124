/*
 * Wraps a SharePoint folder reached through Microsoft Graph: it builds folder objects, refreshes
 * their metadata from the drive, lists child files and subfolders, and creates subfolders. The
 * constructor is private, so instances come only from the CreateAsync factories, which run the
 * base InitializeAsync before any other member is used. SynchronizeWithStorageAsync looks the
 * folder up by path and, when allowed, falls back to its stored id. The listing methods run that
 * lookup first when FileDetails is still null. They then read the folder's children through
 * SharepointHelper and wrap each one with this folder as its parent.
 */
using Vellalia.Shared.FileHandling.Exceptions;
using Vellalia.Shared.FileHandling.Helper;
using Vellalia.Shared.FileHandling.Storages.SharePoint;
using Microsoft.Graph;
using Microsoft.Identity.Client;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Vellalia.Shared.FileHandling.UniversalFiles
{
    internal sealed class UniversalFolderSharePoint : UniversalItemSharePoint, IUniversalFolder
    {
        private UniversalFolderSharePoint(UniversalFolderSharePoint parentFolder = null)
            : base(parentFolder) { }

        public static async Task<UniversalFolderSharePoint> CreateAsync(AuthenticationResult authenticationResult, string fileIdentifier)
        {
            // The first parsed part is discarded; only drive id, path and item id are passed on to
            // the overload below.
            UniversalItemSharePointHelper.ParseIdentifier(fileIdentifier, out _, out var driveId, out var path, out var id);
            return await CreateAsync(authenticationResult: authenticationResult, fileId: id, driveId: driveId, path: path);
        }

        internal static async Task<UniversalFolderSharePoint> CreateAsync(AuthenticationResult authenticationResult, string fileId, string driveId, string path)
        {
            UniversalFolderSharePoint ret = new UniversalFolderSharePoint();

            await ret.InitializeAsync(authenticationResult, fileId, driveId, path);

            // The name is the last segment of FullPath, e.g. "/Docs/Reports" gives "Reports"; an
            // empty FullPath yields an empty name.
            ret.FolderNameWithoutPath = !string.IsNullOrEmpty(ret.FullPath) ? Path.GetFileName(ret.FullPath) : string.Empty;

            return ret;
        }

        /// <summary>
        /// Builds a folder from a DriveItem already fetched. It uses that item's own drive id and
        /// path, and UpdateItemInfo fills the details from it without a second lookup. The parent
        /// is kept for GetDirectoryAsync-style navigation from children.
        /// </summary>
        internal static async Task<UniversalFolderSharePoint> CreateAsync(AuthenticationResult authenticationResult, DriveItem driveItem, UniversalFolderSharePoint parentFolder = null)
        {
            UniversalFolderSharePoint ret = new UniversalFolderSharePoint(parentFolder);

            await ret.InitializeAsync(
                authenticationResult: authenticationResult,
                fileId: driveItem.Id,
                driveId: driveItem.ParentReference.DriveId,
                path: SharepointHelper.GetFilePath(driveItem));

            ret.UpdateItemInfo(driveItem);

            return ret;
        }

        public string FolderNameWithoutPath { get; private set; }

        /// <summary>
        /// Path lookup is tried first. An id lookup follows only when lookUpByIdAllowed is set and
        /// an id is known. The result tells the caller which lookup succeeded.
        /// </summary>
        internal override async Task<UniversalItemSearchResult> SynchronizeWithStorageAsync(bool lookUpByIdAllowed = false)
        {
            if (GraphClient == null)
            {
                Log.Value.Info("SynchronizeWithStorageAsync - Could not search for the folder because the GraphClient wasn't set");
                return await Task.FromResult(UniversalItemSearchResult.NotFound);
            }

            Log.Value.Info($"SynchronizeWithStorageAsync - Trying to find folder {FolderNameWithoutPath} by looking up its path");
            UniversalItemSearchResult searchResult = UniversalItemSearchResult.NotFound;

            try
            {
                DriveItem item = null;

                try
                {
                    item = await SharepointHelper.FindDriveItemByPathAsync(path: ApiSpecificItemPath, driveId: FileDriveId, graphClient: GraphClient);
                    searchResult = UniversalItemSearchResult.FoundByPath;
                    Log.Value.Info("Found");
                }
                catch (UniversalFileNotFoundException)
                {
                    Log.Value.Info("Not found");
                    if (lookUpByIdAllowed && !string.IsNullOrEmpty(StorageSpecificId))
                    {
                        Log.Value.Info($"SynchronizeWithStorageAsync - Trying to find folder {FolderNameWithoutPath} by ID");
                        item = await SharepointHelper.FindDriveItemByIdAsync(storageSpecificId: StorageSpecificId, driveId: FileDriveId, graphClient: GraphClient);
                        searchResult = UniversalItemSearchResult.FoundById;
                        Log.Value.Info("Found");
                    }
                    else
                    {
                        Log.Value.Info("SynchronizeWithStorageAsync - Not trying to find file by ID");
                    }
                }

                if (item != null)
                {
                    UpdateItemInfo(item);
                }
            }
            catch (UniversalFileNotFoundException)
            {
                searchResult = UniversalItemSearchResult.NotFound;
                Log.Value.Info("Not found");
            }
            catch (ServiceException)
            {
                searchResult = UniversalItemSearchResult.NotFound;
            }
            catch (OperationCanceledException exceptionFromService)
            {
                Log.Value.Error($"Operation 'SynchronizeWithStorageAsync' was canceled - the timeout was reached: {exceptionFromService.Message.Trim()}");
                throw;
            }

            return searchResult;
        }

        /// <summary>
        /// Recomputes FolderNameWithoutPath after the base refresh, so the name follows any change
        /// to FullPath.
        /// </summary>
        protected private override void UpdateItemInfo(DriveItem item)
        {
            base.UpdateItemInfo(item: item);
            FolderNameWithoutPath = !string.IsNullOrEmpty(FullPath) ? Path.GetFileName(FullPath) : string.Empty;
        }

        public async Task<IEnumerable<IUniversalFile>> GetFilesAsync()
        {
            if (FileDetails == null)
            {
                await SynchronizeWithStorageAsync(lookUpByIdAllowed: true);
            }

            // If FileDetails describes a folder, its own children are listed. Otherwise the item
            // is not a folder, and the children of its parent are listed instead.
            string searchFolderId = FileDetails.Folder != null ? FileDetails.Id : FileDetails.ParentReference.Id;

            // Children are fetched once and filtered to items with a File facet. Each is wrapped
            // concurrently, and Task.WhenAll returns them in the listing's order.
            var ret = await Task.WhenAll(
                (await SharepointHelper.GetFolderChildrenAsync(GraphClient, searchFolderId, FileDriveId))
                .Where(item => item.File != null)
                .Select(async item => await UniversalFileSharePoint.CreateAsync(Authentication, item, this)));
            return ret;
        }

        public IEnumerable<IUniversalFile> GetFiles()
        {
            // Blocking wrapper that runs the async method on the thread pool. Continuations
            // therefore do not need the calling thread's synchronization context while it waits.
            return Task.Run(GetFilesAsync).GetAwaiter().GetResult();
        }

        public async Task<IEnumerable<IUniversalFolder>> GetSubfoldersAsync()
        {
            if (FileDetails == null)
            {
                await SynchronizeWithStorageAsync(lookUpByIdAllowed: true);
            }

            // Same folder-or-parent choice as in GetFilesAsync.
            var path = FileDetails.Folder != null ? FileDetails.Id : FileDetails.ParentReference.Id;

            var ret = await Task.WhenAll(
                (await SharepointHelper.GetFolderChildrenAsync(GraphClient, path, FileDriveId))
                .Where(item => item.Folder != null)
                .Select(async item => await UniversalFolderSharePoint.CreateAsync(Authentication, item, this)));
            return ret;
        }

        public IEnumerable<IUniversalFolder> GetSubfolders()
        {
            return Task.Run(GetSubfoldersAsync).GetAwaiter().GetResult();
        }

        internal async Task<IUniversalFolder> CreateNewSubFolderAsync(string newFolderName)
        {
            // Names are compared case-insensitively by lowercasing both sides. A file with the
            // requested name blocks creation. GetFiles and GetSubfolders each issue a separate
            // listing request.
            if (GetFiles().Where(file => file.FileNameWithoutPath.ToLower().Equals(newFolderName.ToLower())).FirstOrDefault() is UniversalFileSharePoint existingFile)
            {
                throw new InvalidFileNameException(existingFile.FullPath, $"Cannot create folder '{newFolderName}' because a file with the same name already exists.");
            }

            // An existing folder with the same name is returned as is, so repeated calls with one
            // name do not create duplicates.
            if (GetSubfolders().Where(folder => folder.FolderNameWithoutPath.ToLower().Equals(newFolderName.ToLower())).FirstOrDefault() is UniversalFolderSharePoint existingFolder)
            {
                return existingFolder;
            }

            // The new folder is created under FileDetails.Id, which the GetFiles call above loads
            // when it was missing.
            DriveItem folderItem = await SharepointHelper.CreateSubFolderAsync(GraphClient, FileDetails.Id, FileDriveId, newFolderName);
            // The path is the new item's parent path joined with its name, e.g. parent path P and
            // name "New" give "P/New".
            string path = $"{SharepointHelper.GetParentPath(folderItem)}/{folderItem.Name}";

            return await CreateAsync(Authentication, folderItem.Id, FileDriveId, path);
        }

        #region Default implementation of Equals and GetHashCode

        public override bool Equals(object obj)
        {
            return obj is UniversalFolderSharePoint other && Equals(other);
        }

        /// <summary>
        /// Two folders are equal when their paths and owner accounts match case-insensitively; a
        /// null owner counts as an empty one.
        /// </summary>
        private bool Equals(UniversalFolderSharePoint other)
        {
            var isFullPathEqual = string.Equals(FullPath, other.FullPath, StringComparison.InvariantCultureIgnoreCase);
            var isAccountEqual = string.Equals(OwnerAccountName ?? string.Empty, other.OwnerAccountName ?? string.Empty, StringComparison.InvariantCultureIgnoreCase);
            return isFullPathEqual && isAccountEqual;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Both strings are lowercased before hashing, so paths differing only in case land
                // on the same hash. The multiply by 397 and XOR mixes the two parts, and unchecked
                // lets the product wrap on overflow.
                return ((FullPath != null ? FullPath.ToLowerInvariant().GetHashCode() : 0) * 397) ^ (OwnerAccountName != null ? OwnerAccountName.ToLowerInvariant().GetHashCode() : 0);
            }
        }
        #endregion
    }
}
