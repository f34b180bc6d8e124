/*
 * Shared base for Google Drive files and folders, holding the item's paths, ids, credential,
 * service and cached metadata. InitializeAsync fills these fields, so derived types must await it
 * before GetIdentifier or any lookup is used. Exists and GetDirectoryAsync both rely on the
 * subclass's SynchronizeWithStorageAsync. AsFile and AsFolder either return the instance itself or
 * rebuild the other kind from the same identifier.
 */
using Google.Apis.Auth.OAuth2;
using Google.Apis.Drive.v3.Data;
using Vellalia.Shared.FileHandling.Helper;
using Vellalia.Shared.FileHandling.Storages;
using Vellalia.Shared.FileHandling.Storages.GoogleDrive;
using log4net;
using System;
using System.Threading.Tasks;

namespace Vellalia.Shared.FileHandling.UniversalFiles
{
    /// <summary>
    /// Common base for Google Drive items. Both a readable path (ItemPath) and an id-based path
    /// (ApiSpecificItemPath) are kept.
    /// </summary>
    internal abstract class UniversalItemGoogleDrive : IUniversalItemInternal
    {
        #region Private members

        /// <summary>
        /// Set only through the constructor; when null, GetDirectoryAsync builds a parent from this
        /// item's own paths instead.
        /// </summary>
        private readonly UniversalFolderGoogleDrive m_ParentFolder;
        private protected readonly Lazy<ILog> Log = new Lazy<ILog>(() => LogManager.GetLogger("UniversalItemGoogleDrive"));
        private protected string AccountId = string.Empty;
        protected internal string ApiSpecificItemPath = string.Empty;
        /// <summary>
        /// Keeps the readable path exactly as passed in, while FullPath holds its normalized form.
        /// </summary>
        protected internal string ItemPath = string.Empty;

        #endregion

        #region Public members

        public string FullPath { get; private protected set; } = string.Empty;
        public string OwnerAccountName { get; private set; } = string.Empty;

        /// <summary>
        /// Empty until InitializeAsync runs, and it stays empty for a parent built without an id.
        /// </summary>
        internal string StorageSpecificId = string.Empty;

        #endregion

        #region Constructors

        protected UniversalItemGoogleDrive(UniversalFolderGoogleDrive parentFolder)
        {
            m_ParentFolder = parentFolder;
        }

        #endregion

        public StorageType StorageType => StorageType.GoogleDrive;

        public string GetIdentifier()
        {
            // The identifier has four parts: account email, readable path, id path and item id.
            return UniversalItemGoogleDriveHelper.CreateIdentifier(AccountId, ItemPath, ApiSpecificItemPath, StorageSpecificId);
        }

        #region Internals

        internal abstract Task<UniversalItemSearchResult> SynchronizeWithStorageAsync(bool lookUpById = false);

        internal UserCredential AccessToken { get; private set; }
        internal GoogleDriveService GoogleDriveService { get; private set; }
        /// <summary>
        /// Null until a subclass loads or assigns the item's metadata.
        /// </summary>
        internal File FileDetails { get; set; }

        /// <summary>
        /// A folder is converted by building a new file from this item's identifier, so the result
        /// is a separate instance with its own initialization. Null comes back only for a subclass
        /// that is neither a file nor a folder.
        /// </summary>
        public async Task<IUniversalFile> AsFile()
        {
            switch (this)
            {
                case UniversalFileGoogleDrive castedItem:
                    return castedItem;
                case UniversalFolderGoogleDrive folder:
                    return await UniversalFileGoogleDrive.CreateAsync(AccessToken, fileIdentifier: GetIdentifier());
            }

            return null;
        }

        public async Task<IUniversalFolder> AsFolder()
        {
            switch (this)
            {
                case UniversalFileGoogleDrive file:
                    return await UniversalFolderGoogleDrive.CreateAsync(AccessToken, fileIdentifier: GetIdentifier());
                case UniversalFolderGoogleDrive castedItem:
                    return castedItem;
            }

            return null;
        }

        public async Task<bool> Exists()
        {
            // The id fallback is allowed, so an item that only moved or was renamed still counts
            // as existing.
            return await SynchronizeWithStorageAsync(lookUpById: true) != UniversalItemSearchResult.NotFound;
        }

        public async Task<IUniversalFolder> GetDirectoryAsync()
        {
            var parentPath = GoogleDriveHelper.GetDirectoryName(path: ItemPath);
            // A file's id path is already its folder's; a folder's id path ends with its own id,
            // which is dropped to give the parent's.
            var parentIdPath = this is UniversalFolderGoogleDrive ? GoogleDriveHelper.GetDirectoryName(path: ApiSpecificItemPath) : ApiSpecificItemPath;
            var parent = m_ParentFolder ?? await UniversalFolderGoogleDrive.CreateAsync(AccessToken, parentPath, parentIdPath);
            // A parent passed in at construction is synchronized here too, which refreshes its
            // details on every call.
            await parent.SynchronizeWithStorageAsync(lookUpById: true);

            return parent;
        }

        /// <summary>
        /// Performs an account lookup through the service on every initialization.
        /// </summary>
        protected async Task InitializeAsync(UserCredential accessToken, GoogleDriveService googleDriveService, string filePath, string pathId, string fileId)
        {
            ApiSpecificItemPath = pathId;
            ItemPath = filePath;
            FullPath = filePath.NormalizePath();
            AccessToken = accessToken;
            StorageSpecificId = fileId;
            GoogleDriveService = googleDriveService;

            // This call comes after the fields above are set, so if it throws, the paths and ids
            // are already assigned while OwnerAccountName and AccountId keep their previous
            // values.
            var account = await GoogleDriveService.GetAccountInfoAsync();
            OwnerAccountName = account.User.EmailAddress;
            // The account id is the user's email, so identifiers depend on that email address.
            AccountId = account.User.EmailAddress;
        }

        #endregion
    }
}
