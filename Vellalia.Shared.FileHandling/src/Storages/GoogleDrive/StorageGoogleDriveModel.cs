/*
 * Holds the Drive connection state for one account and turns a path of Drive ids into a chain of
 * folder models. SetCurrentFolderByPath stores the path in m_Path. GetFolderMetaDataAsync then
 * trims trailing non-folder segments, and CreateFolderModelAsync consumes the rest segment by
 * segment. All three methods share m_Path, so these steps must run in this order.
 * ReactivateWithAccountAsync creates the service, and activity is checked by fetching account
 * info. Display properties are refreshed after every activity check.
 */
namespace Vellalia.Shared.FileHandling.Storages.GoogleDrive
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    using Google.Apis.Auth.OAuth2;
    using Google.Apis.Drive.v3.Data;

    using Vellalia.Shared.FileHandling.Helper;
    using Vellalia.Shared.FileHandling.UniversalFiles;

    using DriveFile = Google.Apis.Drive.v3.Data.File;

    internal class StorageGoogleDriveModel : StorageModelBase
    {
        /// <summary>
        /// Work buffer for the path being resolved. It is overwritten and shortened while folders
        /// are built, and it does not hold the current folder's path.
        /// </summary>
        private string m_Path;

        public StorageGoogleDriveModel(StorageConfiguration storageConfiguration, ImageHandler imageHandler)
            : base(storageConfiguration, imageHandler)
        {
        }

        internal GoogleDriveService GoogleDriveService { get; private set; }

        public override StorageType StorageType => StorageType.GoogleDrive;

        /// <summary>
        /// An empty path returns null without touching the current folder. A full identifier is
        /// reduced to its parent path. A path equal to the current one, ignoring case, returns the
        /// existing folder without any Drive calls.
        /// </summary>
        public override async Task<IFolderModel> SetCurrentFolderByPath(string path)
        {
            await Task.CompletedTask;
            m_Path = path;
            if (string.IsNullOrEmpty(m_Path) == true)
            {
                return null;
            }

            if (UniversalItemGoogleDriveHelper.ParseIdentifier(m_Path, out string storageId, out string parentPath, out string id, out string webUrl) == true)
            {
                m_Path = parentPath;
            }

            // Do not change path to current path
            if ((CurrentFolder is not null) && string.Equals(CurrentFolder.Path, m_Path, StringComparison.InvariantCultureIgnoreCase))
            {
                return CurrentFolder;
            }

            FolderGoogleDriveModel folderModel = await CreateFolderModelAsync();

            // At this point the folder was already created but since it is not reversible 
            // there is a lot of overhead to check if it exists and eventually delete it again.
            // I fear the memory usage applies probably just now. So I leave it as it is for now.
            if (folderModel is null == true)
            {
                return null;
            }

            await SetCurrentFolderAsync(folderModel);

            return folderModel;
        }

        /// <summary>
        /// Treats the last segment of m_Path as a Drive id. For "p/a/f", where f is a file, the
        /// first pass drops f, and the second returns a if it is a folder. Lookup failures also
        /// drop a segment. When no separator is left to cut at, Substring throws, and
        /// CreateFolderModelAsync turns that into null.
        /// </summary>
        private async Task<DriveFile> GetFolderMetaDataAsync()
        {
            DriveFile metaData = null;
            bool finished = false;
            do
            {
                try
                {
                    metaData = await GoogleDriveService.FindMetaDataAsync(m_Path.Substring((m_Path.LastIndexOf(Constants.PathSeparator) + 1)));
                    if (metaData.MimeType != "application/vnd.google-apps.folder")
                    {
                        m_Path = m_Path.Substring(0, m_Path.LastIndexOf(Constants.PathSeparator));
                        continue;
                    }
                    finished = true;
                }
                catch
                {
                    m_Path = m_Path.Substring(0, m_Path.LastIndexOf(Constants.PathSeparator));
                }
            } while (finished == false);

            return metaData;
        }

        /// <summary>
        /// Walks from the deepest folder up to the first segment and pushes each one's metadata.
        /// Popping then starts at the top segment, chained under RootFolder, so for "p/a/b" the
        /// chain is RootFolder, p, a, b. The model for b is returned. Any failure along the way
        /// yields null.
        /// </summary>
        private async Task<FolderGoogleDriveModel> CreateFolderModelAsync()
        {
            try
            {
                DriveFile metaData = await GetFolderMetaDataAsync();
                if (metaData is null == true)
                {
                    // No valid folder found at the end of the path
                    return null;
                }
                Stack<DriveFile> metadataStack = new Stack<DriveFile>();
                metadataStack.Push(metaData);
                // For "p/a/b", after b is pushed this leaves "p/a". The loop then pushes a and p
                // and stops once the path is empty.
                m_Path = m_Path.Substring(0, Math.Max(0, m_Path.LastIndexOf(Constants.PathSeparator)));

                while (string.IsNullOrEmpty(m_Path) == false)
                {
                    metaData = await GoogleDriveService.FindMetaDataAsync(m_Path.Substring((m_Path.LastIndexOf(Constants.PathSeparator) + 1)));
                    metadataStack.Push(metaData);
                    m_Path = m_Path.Substring(0, Math.Max(0, m_Path.LastIndexOf(Constants.PathSeparator)));
                }

                FolderGoogleDriveModel folderModel = (FolderGoogleDriveModel)RootFolder;
                while (metadataStack.Count > 0)
                {
                    DriveFile childMetaData = metadataStack.Pop();
                    folderModel = new FolderGoogleDriveModel(GoogleDriveService, childMetaData, folderModel, ImageHandler);
                }

                return folderModel;
            }
            catch { return null; }
        }

        /// <summary>
        /// A null or non-UserCredential account leaves the model unchanged. Cancellation between
        /// steps is swallowed and keeps the new service. Any other failure clears the service
        /// before rethrowing, so the model is not left half connected.
        /// </summary>
        public override async Task ReactivateWithAccountAsync(object account, CancellationToken activationsCancellationToken)
        {
            if (account is null == true)
            {
                return;
            }

            if (account is UserCredential userCredential == true)
            {
                GoogleDriveService = new GoogleDriveService(userCredential);
                try
                {
                    activationsCancellationToken.ThrowIfCancellationRequested();
                    await UpdateIsActive();
                    activationsCancellationToken.ThrowIfCancellationRequested();
                    await TrySetInitialDirectories();
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception)
                {
                    GoogleDriveService = null;
                    throw;
                }
            }
        }

        /// <summary>
        /// The model counts as active only if a service exists and a forced account-info request
        /// returns a value. On failure the model is marked inactive, and the exception is rethrown
        /// unless silent. Display properties are refreshed in every case.
        /// </summary>
        public override async Task UpdateIsActive(bool silent = false)
        {
            await Task.CompletedTask;
            try
            {
                bool active = (GoogleDriveService is not null);
                if (active == true)
                {
                    active = ((await GoogleDriveService.GetAccountInfoAsync(true)) is not null);
                }
                IsActive = active;
            }
            catch (Exception exception)
            {
                IsActive = false;
                if (silent == false)
                {
                    throw;
                }
            }
            finally
            {
                await UpdateDisplayProperties();
            }
        }

        protected override async Task TrySetInitialDirectoriesInternal()
        {
            // Only if we have a valid connection to google drive 
            if (IsActive == false)
            {
                return;
            }

            // The root is rebuilt on each call, named after the current display title.
            RootFolder = new FolderGoogleDriveModel(GoogleDriveService, null,  null, ImageHandler) { Name = DisplayTitle };
            // An existing current folder is kept. Otherwise the initial path is tried, then the
            // root.
            if (CurrentFolder is null == true)
            {
                await SetCurrentFolderByPath(InitialPath);
                if (CurrentFolder is null)
                {
                    await NavigateToRootFolder();
                }
            }
        }

        protected override async Task UpdateDisplayProperties()
        {
            await Task.CompletedTask;
            StorageName = EnumTranslationHelper.GetText(SubType);
            DisplaySubTitle = OwnerAccountName;
            // An inactive account shows a gray icon and the logged-out title.
            if (IsActive == false)
            {
                StorageIcon = ImageHelper.MakeGrayScale(Properties.Resources.Icon_GoogleDrive);
                DisplayTitle = string.Format(Properties.Resources.DisplayTitleCloudStorageLoggedOut, StorageName);
            }
            else
            {
                StorageIcon = Properties.Resources.Icon_GoogleDrive;
                DisplayTitle = StorageName;
            }
        }
    }
}
