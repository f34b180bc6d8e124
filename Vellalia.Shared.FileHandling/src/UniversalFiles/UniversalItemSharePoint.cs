/*
 * Shared base of SharePoint and OneDrive items. It holds the account's authentication result, a
 * Graph client built from that token, and the item's drive id, storage id and path as known so
 * far. InitializeAsync fills these from caller input, and UpdateItemInfo replaces them with what
 * the storage reports, keeping FullPath the normalized form of the API path. The identifier packs
 * owner, drive, path and id, so AsFile, AsFolder and GetDirectoryAsync can build related items
 * that reuse the same authentication. Subclasses supply SynchronizeWithStorageAsync, which Exists
 * and GetDirectoryAsync call.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Graph;
using Microsoft.Identity.Client;
using Vellalia.Shared.FileHandling.Helper;
using Vellalia.Shared.FileHandling.Storages.SharePoint;
using log4net;

namespace Vellalia.Shared.FileHandling.UniversalFiles
{
    /// <summary>
    /// Common base of SharePoint and OneDrive files and folders: an item of a drive, found by its
    /// path from the drive root or by its id, through a Graph client signed in with the
    /// account's token.
    /// </summary>
    internal abstract class UniversalItemSharePoint : IUniversalItemInternal
    {
        /// <summary>
        /// Optional; when null, GetDirectoryAsync builds the parent from the path.
        /// </summary>
        private readonly UniversalFolderSharePoint m_ParentFolder;
        /// <summary>
        /// The logger is fetched on first use only, and every item logs under this base class's
        /// name.
        /// </summary>
        private protected readonly Lazy<ILog> Log = new Lazy<ILog>(() => LogManager.GetLogger(nameof(UniversalItemSharePoint)));
        /// <summary>
        /// Path in the form the Graph API uses; FullPath is always set to its normalized form.
        /// </summary>
        protected internal string ApiSpecificItemPath = string.Empty;
        /// <summary>
        /// Empty until InitializeAsync or UpdateItemInfo sets it.
        /// </summary>
        internal string FileDriveId = string.Empty;
        internal string StorageSpecificId = string.Empty;

        protected UniversalItemSharePoint(UniversalFolderSharePoint parentFolder)
        {
            m_ParentFolder = parentFolder;
        }

        public StorageType StorageType => StorageType.SharePointOneDrive;

        public string OwnerAccountName { get; private set; } = string.Empty;

        public string FullPath { get; private set; } = string.Empty;

        internal AuthenticationResult Authentication { get; private set; }

        internal GraphServiceClient GraphClient { get; private set; }

        internal DriveItem FileDetails { get; private set; }

        public string GetIdentifier()
        {
            // Fields go in the order owner, drive, path, id: owner u, drive d, path p and id i
            // give "u|d|p|i", and an empty id still leaves the final separator, as in "u|d|p|".
            return UniversalItemSharePointHelper.CreateIdentifier(OwnerAccountName, FileDriveId, ApiSpecificItemPath, StorageSpecificId);
        }

        internal abstract Task<UniversalItemSearchResult> SynchronizeWithStorageAsync(bool lookUpByIdAllowed = false);

        /// <summary>
        /// Must run before any member that uses Authentication or GraphClient; null id, drive and
        /// path become empty strings, and the owner is the account's user name or empty.
        /// </summary>
        protected async Task InitializeAsync(AuthenticationResult authenticationResult, string fileId, string driveId, string path)
        {
            await Task.CompletedTask;
            Authentication = authenticationResult;
            GraphClient = SharePointAuthenticationHelper.GetAuthenticatedClient(authenticationResult.AccessToken);
            OwnerAccountName = authenticationResult.Account?.Username ?? string.Empty;
            StorageSpecificId = fileId ?? string.Empty;
            FileDriveId = driveId ?? string.Empty;
            ApiSpecificItemPath = path ?? string.Empty;
            FullPath = ApiSpecificItemPath.NormalizePath();
        }

        /// <summary>
        /// Takes id, drive and path of the item as the storage reports them.
        /// </summary>
        private protected virtual void UpdateItemInfo(DriveItem item)
        {
            // Id and path always come from the item; the drive id is kept as it was when the item
            // has no parent reference.
            FileDetails = item;
            StorageSpecificId = item.Id;
            FileDriveId = item.ParentReference?.DriveId ?? FileDriveId;
            ApiSpecificItemPath = SharepointHelper.GetFilePath(item);
            FullPath = ApiSpecificItemPath.NormalizePath();
        }

        public async Task<IUniversalFile> AsFile()
        {
            switch (this)
            {
                case UniversalFileSharePoint castedItem:
                    return castedItem;
                // A folder asked for as a file builds a new file item from its own identifier and
                // authentication.
                case UniversalFolderSharePoint folder:
                    return await UniversalFileSharePoint.CreateAsync(Authentication, GetIdentifier());
            }

            // Reached only for a subclass other than these two kinds.
            return null;
        }

        public async Task<IUniversalFolder> AsFolder()
        {
            switch (this)
            {
                case UniversalFileSharePoint file:
                    // A file asked for as a folder builds a new folder item from the same
                    // identifier.
                    return await UniversalFolderSharePoint.CreateAsync(Authentication, GetIdentifier());
                case UniversalFolderSharePoint castedItem:
                    return castedItem;
            }

            return null;
        }

        public async Task<bool> Exists()
        {
            // Unlike the default of the abstract method, lookup by id is allowed here.
            return await SynchronizeWithStorageAsync(lookUpByIdAllowed: true) != UniversalItemSearchResult.NotFound;
        }

        /// <summary>
        /// The parent path is the part of ApiSpecificItemPath before its last separator; if the
        /// separator is '/', "a/b/c" gives "a/b", and a path with none gives -1, clamped to 0, so
        /// the parent path is empty.
        /// </summary>
        public async Task<IUniversalFolder> GetDirectoryAsync()
        {
            // Without a known parent, the parent is found by its path only.
            var parent = m_ParentFolder ?? await UniversalFolderSharePoint.CreateAsync(Authentication, string.Empty, FileDriveId,
                ApiSpecificItemPath.Substring(0, Math.Max(0, ApiSpecificItemPath.LastIndexOf(Constants.PathSeparator))));
            // Both a known and a newly built parent are synchronized before return; the search
            // result is not used.
            await parent.SynchronizeWithStorageAsync(lookUpByIdAllowed: true);

            return parent;
        }
    }
}
