/*
 * Connects one Google Drive storage model to the storage-controller framework. Instances exist
 * only through CreateAsync, which builds and initializes the model before returning the
 * controller. A file or path belongs to this controller when its parsed identifier's storage id
 * equals the model's OwnerId. Navigation goes through the model's SetCurrentFolderByPath, and a
 * missing folder is reported as false rather than as an exception.
 */
namespace Vellalia.Shared.FileHandling.Storages.GoogleDrive
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    using Vellalia.Shared.FileHandling.Exceptions;
    using Vellalia.Shared.FileHandling.UniversalFiles;

    using log4net;

    internal class StorageGoogleDriveController : StorageControllerBase
    {
        private readonly Lazy<ILog> m_Log = new Lazy<ILog>(() => LogManager.GetLogger(nameof(StorageGoogleDriveController)));

        /// <summary>
        /// Private so that callers must use CreateAsync, which awaits model initialization.
        /// </summary>
        private StorageGoogleDriveController()
        {
        }

        public static async Task<StorageGoogleDriveController> CreateAsync(StorageConfiguration storageConfiguration, ImageHandler imageHandler)
        {
            StorageGoogleDriveController controller = new StorageGoogleDriveController();
            await controller.InitializeModel(new StorageGoogleDriveModel(storageConfiguration, imageHandler));
            return controller;
        }

        public override bool CanHandleFile(IUniversalFile fileToHandle)
        {
            bool canHandle = false;
            if (fileToHandle is UniversalFileGoogleDrive universalFileGoogleDrive)
            {
                canHandle = CanHandlePath(universalFileGoogleDrive.GetIdentifier());
            }
            return canHandle;
        }

        public override bool CanHandlePath(string pathIdentifier)
        {
            bool canHandle = false;
            // An identifier that cannot be parsed is never handled.
            if (UniversalItemGoogleDriveHelper.ParseIdentifier(pathIdentifier, out string storageId, out string parentPath, out string path, out string webUrl) == true)
            {
                canHandle = storageId == ((StorageGoogleDriveModel)StorageModel).OwnerId;
            }
            return canHandle;
        }

        /// <summary>
        /// Each Google Drive account counts as its own storage, so the result contains only this
        /// controller.
        /// </summary>
        public override IList<IStorageController> GetAllSimilarControllers(IList<IStorageController> allControllers)
        {
            return new List<IStorageController> { this };
        }

        public override async Task<Task> GetReactivationTaskAsync(CancellationToken token)
        {
            object account = await AccountHandler.GetOrCreateAccountAsync(StorageModel.StorageType, StorageModel.OwnerAccountName);
            // The reactivation task is returned without being awaited, so the caller decides when
            // to await it.
            return ReactivateWithAccount(account, false, token);
        }
        public override StorageConfiguration ProvideStorageConfiguration()
        {
            // The current folder path is preferred over the initial path, so a restored storage
            // reopens where the user left off.
            return new StorageConfiguration(StorageModel.StorageType, StorageModel.SubType, StorageModel.OwnerId, StorageModel.OwnerAccountName,
                                                StorageModel.RootPath, StorageModel.CurrentFolder?.Path ?? StorageModel.InitialPath, StorageModel.Name);
        }

        public override async Task<bool> TryNavigateToFolderOfFileAsync(IUniversalFile file)
        {
            bool result = false;
            if (file is UniversalFileGoogleDrive)
            {
                try
                {
                    // Navigates to the model's InitialPath, not to a path taken from the file. The
                    // file only has to be a Google Drive file.
                    result = await StorageModel.SetCurrentFolderByPath(StorageModel.InitialPath) is not null;
                }
                catch (UniversalFileNotFoundException exception)
                {
                }
            }

            return result;
        }

        public override async Task<bool> TryNavigateToFolderUsingPathAsync(string path)
        {
            bool result = false;
            try
            {
                result = await StorageModel.SetCurrentFolderByPath(path) is not null;
            }
            catch (UniversalFileNotFoundException exception)
            {
            }

            return result;
        }

        /// <summary>
        /// Removes the cached token first, then the stored account. It then re-checks activity
        /// silently, so the model turns inactive without throwing.
        /// </summary>
        public override async Task TryRemoveConnectedAccount()
        {
            StorageGoogleDriveModel model = (StorageGoogleDriveModel)StorageModel;
            if (model is null == true)
            {
                throw new NullReferenceException("StorageModel is null but has to be initialized to a valid instance of StorageGoogleDriveModel");
            }

            // Remove Token from cache
            GoogleDriveAuthenticationHelper.Instance.RemoveTokenFromCache(StorageModel.OwnerAccountName);

            // Remove connected account from our accounts config
            AccountHandler.TryRemoveAccount(StorageType.GoogleDrive, model.OwnerAccountName);

            await model.UpdateIsActive(true);
        }

        private protected override async Task<bool> LiveCheckFileExistsAsync(string fileName)
        {
            // The argument is treated as a Drive file id. An empty one resolves to the root, which
            // always exists.
            return (await ((StorageGoogleDriveModel)StorageModel).GoogleDriveService.FindMetaDataAsync(fileName)) is not null;
        }

        private string GetFullFilePath(string folderPath, string fileName)
        {
            // Always joins with a forward slash. For example, "a" and "b.txt" give "a/b.txt".
            return folderPath + "/" + fileName;
        }
    }
}
