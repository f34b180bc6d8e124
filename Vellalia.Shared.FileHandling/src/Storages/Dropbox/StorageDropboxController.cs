/*
 * Controls one Dropbox account storage. It is built only through CreateAsync, which attaches a
 * StorageDropboxModel before returning. Navigation goes through the model's
 * SetCurrentFolderByPath. Not-found, Dropbox and null-reference errors become a false result, and
 * any other exception propagates. Paths and files are matched to this storage by parsing their
 * identifier and comparing its account part with the model's OwnerId. Disconnecting removes the
 * cached token and the account, then refreshes the model's active state.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Vellalia.Shared.FileHandling.Exceptions;
using Vellalia.Shared.FileHandling.UniversalFiles;
using log4net;
using Dropbox.Api;
using Dropbox.Api.Files;

namespace Vellalia.Shared.FileHandling.Storages.Dropbox
{
    internal class StorageDropboxController : StorageControllerBase
    {
        private readonly Lazy<ILog> m_Log = new Lazy<ILog>(() => LogManager.GetLogger("StorageDropboxController"));

        /// <summary>
        /// Private so that every instance goes through CreateAsync and has a model.
        /// </summary>
        private StorageDropboxController()
        {
        }

        #region Public

        public static async Task<StorageDropboxController> CreateAsync(StorageConfiguration storageConfiguration, ImageHandler imageHandler)
        {
            var controller = new StorageDropboxController();
            // The model is attached before the controller is returned, so StorageModel is never
            // null for callers.
            await controller.InitializeModel(new StorageDropboxModel(storageConfiguration, imageHandler));
            return controller;
        }
        public override async Task<bool> TryNavigateToFolderOfFileAsync(IUniversalFile file)
        {
            // Files from other storage kinds are declined without any Dropbox call.
            if (!(file is UniversalFileDropbox nodeFile))
            {
                return false;
            }
            try
            {
                // Set the current folder of the next or last used cloud storage to the parent folder of the file to navigate to
                await StorageModel.SetCurrentFolderByPath(nodeFile.ApiSpecificItemPath);
            }
            catch (UniversalFileNotFoundException)
            {
                // A missing item gives false without logging.
                return false;
            }
            catch (Exception ex) when (ex is DropboxException || ex is NullReferenceException)
            {
                // Only Dropbox and null-reference failures are logged and mapped to false. A null
                // reference can come from a model whose client or root folder is not set up.
                m_Log.Value.Warn("Navigating to the folder of the file failed", ex);
                return false;
            }
            return true;
        }
        public override async Task<bool> TryNavigateToFolderUsingPathAsync(string path)
        {
            try
            {
                // The path may be a full identifier or a plain Dropbox path. The model removes the
                // identifier wrapping itself.
                await StorageModel.SetCurrentFolderByPath(path);
            }
            catch (UniversalFileNotFoundException)
            {
                return false;
            }
            catch (Exception ex) when (ex is DropboxException || ex is NullReferenceException)
            {
                m_Log.Value.Warn("Navigating to the folder failed", ex);
                return false;
            }
            return true;
        }
        public override async Task<Task> GetReactivationTaskAsync(CancellationToken token)
        {
            var account = await AccountHandler.GetOrCreateAccountAsync(StorageModel.StorageType, StorageModel.OwnerAccountName);
            // The reactivation task is returned without being awaited, so the caller decides when
            // to wait for it and can cancel it with the token.
            return ReactivateWithAccount(account, false, token);
        }
        public override IList<IStorageController> GetAllSimilarControllers(IList<IStorageController> allControllers)
        {
            // Only this controller is reported, because each Dropbox account is handled by its own
            // controller.
            return new List<IStorageController> { this };
        }
        public override StorageConfiguration ProvideStorageConfiguration()
        {
            // The current folder's path is saved in preference to the initial path, so a restored
            // storage reopens the last visited folder.
            return new StorageConfiguration(StorageModel.StorageType, StorageModel.SubType, StorageModel.OwnerId, StorageModel.OwnerAccountName, StorageModel.RootPath,
                StorageModel.CurrentFolder?.Path ?? StorageModel.InitialPath, StorageModel.Name);
        }
        public override bool CanHandlePath(string pathIdentifier)
        {
            var result = false;
            if (UniversalItemDropboxHelper.ParseIdentifier(pathIdentifier, out var accountName, out _, out _))
            {
                // Compares the parsed account part with OwnerId, which holds the Dropbox account
                // id rather than the email. The comparison is ordinal.
                result = accountName == ((StorageDropboxModel) StorageModel).OwnerId;
            }
            return result;
        }
        public override bool CanHandleFile(IUniversalFile fileToHandle)
        {
            var result = false;
            if (fileToHandle is UniversalFileDropbox file)
            {
                // Decided by the file's identifier, through the same rule as paths.
                result = CanHandlePath(file.GetIdentifier());
            }
            return result;
        }
        public override async Task TryRemoveConnectedAccount()
        {
            // A null model throws here before any token or account is touched. A model of another
            // type fails at the cast.
            var model = (StorageDropboxModel)StorageModel ?? throw new System.NullReferenceException("StorageModel is null but has to be initialized to a valid instance of StorageDropboxModel");

            // The token cache is keyed by the email stored as OwnerAccountName.
            DropboxAuthenticationHelper.Instance.RemoveTokenFromCache(StorageModel.OwnerAccountName);
            AccountHandler.TryRemoveAccount(StorageType.Dropbox, model.OwnerAccountName);

            // The silent update stores false instead of throwing when the client is no longer
            // accepted.
            await model.UpdateIsActive(true); //Updating the IsActive will trigger the updating of text etc for the individual storage
        }
        #endregion

        #region Private
        private protected override async Task<bool> LiveCheckFileExistsAsync(string fileName)
        {
            // Joined with "/". For the root folder, whose path is "", a file "a.txt" gives
            // "/a.txt".
            var filePath = GetFullFilePath(StorageModel.CurrentFolder.Path, fileName);
            var model = (StorageDropboxModel)StorageModel;


            // Uses the suppressing lookup, so any failed request counts as "file does not exist".
            var metaData = await DropboxHelper.FindMetaDataAsync(filePath, model.DropboxClient);
            return metaData != null;
        }
        private string GetFullFilePath(string folderPath, string fileName)
        {
            return folderPath + "/" + fileName;
        }
        #endregion
    }
}
