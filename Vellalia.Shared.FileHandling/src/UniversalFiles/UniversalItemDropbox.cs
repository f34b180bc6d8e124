/*
 * Shared base for Dropbox files and folders, holding the access token, the DropboxClient, the raw
 * and normalized paths, and the owning account. InitializeAsync must run first: it stores the
 * paths and id, creates the client and fetches the current account, and later members rely on that
 * state. GetIdentifier packs account id, path and id into one string. AsFile and AsFolder use that
 * string to re-create the item as the other kind. Subclasses supply SynchronizeWithStorageAsync,
 * which Exists and GetDirectoryAsync call.
 */
using Dropbox.Api;
using Dropbox.Api.Files;
using Vellalia.Shared.FileHandling.Helper;
using Vellalia.Shared.FileHandling.Storages.Dropbox;
using log4net;
using System;
using System.Threading.Tasks;

namespace Vellalia.Shared.FileHandling.UniversalFiles
{
    internal abstract class UniversalItemDropbox : IUniversalItemInternal
    {
        #region Private members

        private readonly UniversalFolderDropbox m_ParentFolder;
        /// <summary>
        /// The logger is created on first use, not when the item is constructed.
        /// </summary>
        private protected readonly Lazy<ILog> Log = new Lazy<ILog>(() => LogManager.GetLogger("UniversalFileDropbox"));
        private protected string AccountId = string.Empty;
        /// <summary>
        /// ApiSpecificItemPath holds the path exactly as given to the Dropbox API. FullPath holds
        /// its normalized form for display and comparison.
        /// </summary>
        protected internal string ApiSpecificItemPath = string.Empty;

        #endregion

        #region Public members

        public string OwnerAccountName { get; private set; } = string.Empty;
        public string FullPath { get; private protected set; } = string.Empty;

        internal string StorageSpecificId = string.Empty;
        internal string AccessToken { get; private set; } = string.Empty;

        #endregion

        #region Constructors

        protected UniversalItemDropbox(UniversalFolderDropbox parentFolder)
        {
            m_ParentFolder = parentFolder;
        }

        #endregion

        public StorageType StorageType => StorageType.Dropbox;

        public string GetIdentifier()
        {
            return UniversalItemDropboxHelper.CreateIdentifier(AccountId, ApiSpecificItemPath, StorageSpecificId);
        }

        #region Internals

        internal abstract Task<UniversalItemSearchResult> SynchronizeWithStorageAsync(bool lookUpById = false);
        
        internal DropboxClient DropboxClient { get; private set; }
        internal Metadata FileDetails { get; set; }

        /// <summary>
        /// Fields are set before the client is built. The account call then needs the network; its
        /// email becomes OwnerAccountName and its id becomes AccountId, which GetIdentifier uses.
        /// </summary>
        protected async Task InitializeAsync(string accessToken, string filePath, string fileId)
        {
            ApiSpecificItemPath = filePath;
            FullPath = filePath.NormalizePath();
            AccessToken = accessToken;
            StorageSpecificId = fileId;
            DropboxClient = new DropboxClient(AccessToken);

            var account = await DropboxClient.Users.GetCurrentAccountAsync();
            OwnerAccountName = account.Email;
            AccountId = account.AccountId;
        }

        public async Task<IUniversalFolder> GetDirectoryAsync()
        {
            // Without a known parent, a folder object is built from the directory part of the path
            // with no id. It is then synchronized, so the returned parent carries current
            // metadata.
            var parent = m_ParentFolder ?? await UniversalFolderDropbox.CreateAsync(AccessToken, DropboxHelper.GetDirectoryName(ApiSpecificItemPath), string.Empty);
            await parent.SynchronizeWithStorageAsync(lookUpById: true);

            return parent;
        }

        public async Task<bool> Exists()
        {
            // An item exists when either the path lookup or the id lookup finds it.
            return await SynchronizeWithStorageAsync(lookUpById: true) != UniversalItemSearchResult.NotFound;
        }

        public async Task<IUniversalFile> AsFile()
        {
            // A file returns itself, and a folder is rebuilt as a file from the same identifier.
            // Any other subclass yields null.
            switch (this)
            {
                case UniversalFileDropbox castedItem:
                    return castedItem;
                case UniversalFolderDropbox folder:
                    return await UniversalFileDropbox.CreateAsync(AccessToken, fileIdentifier: GetIdentifier());
            }

            return null;
        }

        public async Task<IUniversalFolder> AsFolder()
        {
            switch (this)
            {
                case UniversalFileDropbox file:
                    return await UniversalFolderDropbox.CreateAsync(AccessToken, fileIdentifier: GetIdentifier());
                case UniversalFolderDropbox castedItem:
                    return castedItem;
            }

            return null;
        }

        #endregion
    }
}
