using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using log4net;

namespace Vellalia.Shared.FileHandling.Storages
{
    /// <summary>
    /// Common part of the storage controllers: holds the model, passes its changes on and runs
    /// its reactivation. Derived controllers decide which paths and files they handle.
    /// </summary>
    internal abstract class StorageControllerBase : IStorageController
    {
        private static readonly Lazy<ILog> Log = new Lazy<ILog>(() => LogManager.GetLogger(nameof(StorageControllerBase)));

        private bool m_ModelIsBusy;

        public event PropertyChangedEventHandler PropertyChanged;

        public IStorageModel StorageModel { get; private set; }

        /// <summary>
        /// The last reactivation started; null before the first.
        /// </summary>
        public Task ReactivatingTask { get; private set; }

        public bool ModelIsBusy
        {
            get => m_ModelIsBusy;
            private set
            {
                if (m_ModelIsBusy != value)
                {
                    m_ModelIsBusy = value;
                    OnPropertyChanged();
                }
            }
        }

        public string DisplayTitle => StorageModel.DisplayTitle;

        public string DisplaySubTitle => StorageModel.DisplaySubTitle;

        public string DisplayFolderPath => StorageModel.DisplayFolderPath;

        /// <summary>
        /// Checks quietly whether the storage is reachable and, if so, opens its initial folder.
        /// </summary>
        protected async Task InitializeModel(IStorageModel storageModel)
        {
            StorageModel = storageModel;
            StorageModel.PropertyChanged += StorageModel_PropertyChanged;
            await StorageModel.UpdateIsActive(true);
            await StorageModel.TrySetInitialDirectories();
        }

        public async Task<bool> TryNavigateToFolderAsync(IFolderModel folder)
        {
            await StorageModel.NavigateToSubFolder(folder);
            return ReferenceEquals(StorageModel.CurrentFolder, folder);
        }

        public abstract Task<bool> TryNavigateToFolderOfFileAsync(IUniversalFile file);

        public abstract Task<bool> TryNavigateToFolderUsingPathAsync(string path);

        public abstract Task<Task> GetReactivationTaskAsync(CancellationToken token);

        public Task GetSilentReactivationTask(object acc, CancellationToken activationsCancellationToken)
        {
            return ReactivateWithAccount(acc, true, activationsCancellationToken);
        }

        public abstract Task TryRemoveConnectedAccount();

        public abstract IList<IStorageController> GetAllSimilarControllers(IList<IStorageController> allControllers);

        public abstract StorageConfiguration ProvideStorageConfiguration();

        public abstract bool CanHandleFile(IUniversalFile fileToHandle);

        public abstract bool CanHandlePath(string path);

        /// <summary>
        /// Returns the name itself if no such file is in the current folder, otherwise the first
        /// free "name (2).ext", "name (3).ext", ...
        /// </summary>
        public async Task<string> GetUniqueFileName(string fileName)
        {
            string uniqueFileName = fileName;
            for (int number = 2; await LiveCheckFileExistsAsync(uniqueFileName); number++)
            {
                uniqueFileName = $"{Path.GetFileNameWithoutExtension(fileName)} ({number}){Path.GetExtension(fileName)}";
            }

            return uniqueFileName;
        }

        /// <summary>
        /// Reactivates the model with the account. A silent reactivation only logs a failure; the
        /// model then stays inactive.
        /// </summary>
        protected Task ReactivateWithAccount(object account, bool silent, CancellationToken token)
        {
            ReactivatingTask = ReactivateWithAccountAsync(account, silent, token);
            return ReactivatingTask;
        }

        private protected abstract Task<bool> LiveCheckFileExistsAsync(string fileName);

        private async Task ReactivateWithAccountAsync(object account, bool silent, CancellationToken token)
        {
            ModelIsBusy = true;
            try
            {
                await StorageModel.ReactivateWithAccountAsync(account, token);
            }
            catch (Exception e) when (silent)
            {
                Log.Value.Info($"Silent reactivation of {StorageModel.StorageType} failed: {e.Message.Trim()}");
            }
            finally
            {
                ModelIsBusy = false;
            }
        }

        private void StorageModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
