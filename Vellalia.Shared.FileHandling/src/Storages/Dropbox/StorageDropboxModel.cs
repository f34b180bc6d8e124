/*
 * Storage model for one Dropbox account. It owns the DropboxClient built from an access token,
 * decides IsActive with a live account call, and rebuilds folder chains for navigation.
 * ReactivateWithAccountAsync creates the client, updates the active state, then sets the initial
 * directories. That step creates the root folder and moves to the initial path, or to the root if
 * none is found. SetCurrentFolderByPath walks up from the target with metadata requests, then
 * builds fresh folder models top-down under the existing root.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Vellalia.Shared.FileHandling.Storages.Redirection;
using log4net;
using Dropbox.Api;
using Dropbox.Api.Files;
using Vellalia.Shared.FileHandling.Helper;
using Vellalia.Shared.FileHandling.Properties;
using Vellalia.Shared.FileHandling.UniversalFiles;

namespace Vellalia.Shared.FileHandling.Storages.Dropbox
{
    internal class StorageDropboxModel : StorageModelBase
    {
        public StorageDropboxModel(StorageConfiguration storageConfiguration, ImageHandler imageHandler) : base(storageConfiguration, imageHandler) { }

        /// <summary>
        /// Null until a string token arrives, and reset to null when reactivation fails with a
        /// non-cancel error.
        /// </summary>
        public DropboxClient DropboxClient { get; private set; }

        public override StorageType StorageType => StorageType.Dropbox;

        public override async Task<IFolderModel> SetCurrentFolderByPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                // An empty path changes nothing and returns null. Initial setup relies on this to
                // fall back to the root.
                return null;
            }
            if (UniversalItemDropboxHelper.ParseIdentifier(path, out _, out var apiSpecificPath, out _))
            {
                // Accepts either a full identifier or a plain Dropbox path and continues with the
                // plain path.
                path = apiSpecificPath;
            }
            if (CurrentFolder != null && string.Equals(CurrentFolder.Path, path, System.StringComparison.InvariantCultureIgnoreCase))
            {
                // The same folder, ignoring case, is returned without any request.
                return CurrentFolder;
            }
            Metadata metadata = await DropboxClient.Files.GetMetadataAsync(path);
            var file = metadata.AsFile;
            if (file != null)
            {
                // A file path is replaced by its folder, for example "/Docs/a.txt" by "/Docs". For
                // a file at the top level the folder part is empty, the file metadata stays, no
                // folder is found below, and the result is the root.
                var directoryPath = DropboxHelper.GetDirectoryName(file.PathDisplay);
                if (!string.IsNullOrEmpty(directoryPath))
                {
                    metadata = await DropboxClient.Files.GetMetadataAsync(directoryPath);
                }
            }
            var metadataStack = new Stack<Metadata>();
            var folder = metadata?.AsFolder;
            // Collects ancestors from the bottom up. For "/A/B": push B, fetch "/A", push A, then
            // the parent "" stops the loop. One request is made per level.
            while (folder != null)
            {
                metadataStack.Push(metadata);
                var parentPath = DropboxHelper.GetDirectoryName(folder.PathDisplay);
                metadata = !string.IsNullOrEmpty(parentPath) ? await DropboxClient.Files.GetMetadataAsync(parentPath) : null;
                folder = metadata?.AsFolder;
            }

            // The cast assumes RootFolder was set by TrySetInitialDirectoriesInternal. Popping
            // rebuilds root → A → B, each folder with an empty item list.
            var folderParent = (FolderDropboxModel)this.RootFolder;
            while (metadataStack.Count > 0)
            {
                var childFolderMetadata = metadataStack.Pop();
                folderParent = new FolderDropboxModel(DropboxClient, childFolderMetadata, folderParent, this.ImageHandler);
            }
            await SetCurrentFolderAsync(folderParent);
            return folderParent;
        }

        public override async Task ReactivateWithAccountAsync(object account, CancellationToken activationsCancellationToken)
        {
            if (account == null)
            {
                // A null account does nothing, and a non-string account is also ignored.
                return;
            }
            if (account is string token)
            {
                DropboxClient = new DropboxClient(token);
                try
                {
                    // Cancellation is checked before each step. A cancel ends quietly and leaves
                    // the new client in place.
                    activationsCancellationToken.ThrowIfCancellationRequested();
                    await UpdateIsActive();
                    activationsCancellationToken.ThrowIfCancellationRequested();
                    await TrySetInitialDirectories();
                }
                catch (System.OperationCanceledException)
                {
                    //Just do nothing and exit
                }
                catch (System.Exception)
                {
                    // Any other failure drops the client so later checks report the storage as
                    // inactive, and the exception still reaches the caller.
                    this.DropboxClient = null;
                    throw;
                }
            }
        }

        public override async Task UpdateIsActive(bool silent = false)
        {
            try
            {
                try
                {
                    // Active requires a client and a successful account request that returns a
                    // non-null account.
                    IsActive = DropboxClient != null && await DropboxClient.Users.GetCurrentAccountAsync() != null;
                }
                catch (System.Exception)
                {
                    IsActive = false;
                    // With silent set, the failure only leaves IsActive false.
                    if (!silent)
                    {
                        throw;
                    }
                }
            }
            finally
            {
                // Display properties are refreshed on every outcome, including a rethrown failure.
                await UpdateDisplayProperties();
            }
        }
        protected override async Task TrySetInitialDirectoriesInternal()
        {
            if (!IsActive)
            {
                // Without an active account no root is created, so navigation has nothing to build
                // on.
                return;
            }

            // Null metadata makes a root with an empty path. It is named after the current display
            // title.
            this.RootFolder = new FolderDropboxModel(DropboxClient, null, null, this.ImageHandler)
            {
                Name = this.DisplayTitle
            };
            // Only sets a folder when none is current yet. If the initial path is empty or yields
            // no folder, it goes to the root.
            if (CurrentFolder == null)
            {
                await SetCurrentFolderByPath(this.InitialPath);
                if (CurrentFolder == null)
                {
                    await NavigateToRootFolder();
                }
            }
        }
        protected override async Task UpdateDisplayProperties()
        {
            // Awaits an already completed task, so the body runs synchronously.
            await Task.CompletedTask;
            StorageName = EnumTranslationHelper.GetText(SubType);

            DisplaySubTitle = OwnerAccountName;

            if (!IsActive)
            {
                // An inactive account shows a grayscale icon and the formatted logged-out title.
                // An active one shows the normal icon and the plain storage name.
                StorageIcon = ImageHelper.MakeGrayScale(Resources.Icon_Dropbox);
                DisplayTitle = string.Format(Resources.DisplayTitleCloudStorageLoggedOut, StorageName);
            }
            else
            {
                StorageIcon = Resources.Icon_Dropbox;
                DisplayTitle = StorageName;
            }
        }
    }
}
