/*
 * Turns storage configurations into controllers and picks one to open a folder or file in.
 * CreateStoragesAsync asks each provider whose type and subtype match a configuration for a
 * controller. GetDefaultStorage then takes the selected index or the first controller.
 * GetFittingStorage uses that default when it can handle the target and otherwise searches the
 * other controllers once their reactivation finishes. TryNavigate waits for the storage model's
 * initial directories before navigating. The token is checked between these steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Vellalia.Shared.FileHandling.Storages;
using log4net;


namespace Vellalia.Shared.FileHandling
{
    internal static class StorageInitializationHelper
    {
        /// <summary>
        /// Lazy, so the logger is fetched on first use rather than when the class is first touched.
        /// </summary>
        private static readonly Lazy<ILog> Log = new Lazy<ILog>(() => LogManager.GetLogger("StorageInitializationHelper"));

        public static async Task<IList<IStorageController>> CreateStoragesAsync(FileHandlingStoragesConfiguration storageConfigurations, IEnumerable<IStorageProvider> storageProviders)
        {
            IList<IStorageController> storages = new List<IStorageController>();
            // StorageConfigurations must not be null. An empty list returns an empty controller
            // list without asking any provider.
            if (storageConfigurations.StorageConfigurations.Count == 0)
            {
                Log.Value.Info($"{nameof(CreateStoragesAsync)}: Aborted due to storageConfigurations is empty");
                return storages;
            }

            Log.Value.Info($"{nameof(CreateStoragesAsync)}: Started ({storageConfigurations.StorageConfigurations.Count} storageConfigurations, index = {storageConfigurations.SelectedStorageIndex})");

            // Materialized once, because the providers are scanned again for every configuration.
            var providers = storageProviders.ToList();
            foreach (var config in storageConfigurations.StorageConfigurations)
            {
                // Every matching provider is asked in turn and awaited one after another, so two
                // providers with the same type and subtype give two controllers for one
                // configuration. Null results are dropped, so controller indices need not line up
                // with configuration indices.
                foreach (var storageProvider in providers)
                {
                    if (config.StorageType == storageProvider.StorageType && config.SubType == storageProvider.SubType)
                    {
                        var controller = await storageProvider.ProvideStorageAsync(config);
                        if (controller != null)
                        {
                            storages.Add(controller);
                        }
                    }
                }
            }

            return storages;
        }

        public static IStorageController GetDefaultStorage(FileHandlingStoragesConfiguration storageConfigurations, IList<IStorageController> storages)
        {
            IStorageController defaultStorage;
            // An out-of-range index falls back to the first controller; for example, -1, or 3 with
            // two controllers. With no controllers the result is null.
            if (storageConfigurations.SelectedStorageIndex >= 0 && storageConfigurations.SelectedStorageIndex < storages.Count)
            {
                defaultStorage = storages[storageConfigurations.SelectedStorageIndex];
                Log.Value.Info($"{nameof(GetDefaultStorage)}: defaultStorage set using index {storageConfigurations.SelectedStorageIndex}");
            }
            else
            {
                defaultStorage = storages.Count > 0 ? storages[0] : null;
            }

            return defaultStorage;
        }

        public static async Task<IStorageController> GetFittingStorage(IList<IStorageController> storages, string folderIdentifier, IStorageController defaultStorage, CancellationToken token)
        {
            return await GetFittingStorage(storages, controller => controller.CanHandlePath(folderIdentifier), defaultStorage, token);
        }

        public static async Task<IStorageController> GetFittingStorage(IList<IStorageController> storages, IUniversalFile file, IStorageController defaultStorage, CancellationToken token)
        {
            return await GetFittingStorage(storages, controller => controller.CanHandleFile(file), defaultStorage, token);
        }

        public static async Task<IStorageController> GetFittingStorage(IList<IStorageController> storages,
            Func<IStorageController, bool> storageCanHandleFunc, IStorageController defaultStorage, CancellationToken token)
        {
            // A null predicate gives null, not the default storage.
            if (storageCanHandleFunc == null)
            {
                return null;
            }

            // Check whether we haven't been cancelled yet  
            token.ThrowIfCancellationRequested();
            IStorageController fittingStorage;
            // The default is tested first, directly, without waiting for its reactivation. All
            // controllers are searched only if it cannot handle the target.
            if (defaultStorage != null && storageCanHandleFunc(defaultStorage))
            {
                token.ThrowIfCancellationRequested();
                fittingStorage = defaultStorage;
                Log.Value.Info($"{nameof(GetFittingStorage)}: fittingStorage set to defaultStorage");
            }
            else
            {
                token.ThrowIfCancellationRequested();
                fittingStorage = await FindStorage(storageCanHandleFunc, storages, token);
                Log.Value.Info($"{nameof(GetFittingStorage)}: fittingStorage set to {fittingStorage} using {nameof(FindStorage)} and {nameof(IStorageController.CanHandleFile)}");
            }

            return fittingStorage;
        }

        public static async Task<bool> TryNavigate(IStorageController storage, string folderIdentifier, CancellationToken token)
        {
            return await TryNavigate(storage, async controller => await controller.TryNavigateToFolderUsingPathAsync(folderIdentifier), token);
        }

        public static async Task<bool> TryNavigate(IStorageController storage, IUniversalFile file, CancellationToken token)
        {
            return await TryNavigate(storage, async controller => await controller.TryNavigateToFolderOfFileAsync(file), token);
        }

        private static async Task<bool> TryNavigate(IStorageController storage,
            Func<IStorageController, Task<bool>> navigateFunc, CancellationToken token)
        {
            if (navigateFunc == null)
            {
                return false;
            }
            // avoid heavy locking because of dependencies, e.g. saving to OneDrive needs File Access to be set up
            if (storage?.StorageModel is StorageModelBase storageModelBase)
            {
                // Only models derived from StorageModelBase are awaited; other models, or a null
                // storage, skip the wait.
                await storageModelBase.SetInitialDirectoriesTask;
            }
            // Check whether we haven't been cancelled yet  
            token.ThrowIfCancellationRequested();
            var success = await navigateFunc(storage);
            Log.Value.Info($"{nameof(TryNavigate)}: navigateFunc-Invoke was "+(success?"":"not ")+"successful");
            return success;
        }

        private static async Task<IStorageController> FindStorage(Func<IStorageController, bool> storageChoser, IList<IStorageController> storages, CancellationToken token)
        {
            // Only StorageControllerBase instances take part, so other IStorageController
            // implementations in the list are never chosen. A null ReactivatingTask counts as
            // already active. This Select is lazy; the tasks start when the ToList below
            // enumerates them.
            var activationTasks = storages.OfType<StorageControllerBase>().Select(async storage =>
            {
                await (storage.ReactivatingTask ?? Task.CompletedTask);
                return storage;
            });
            token.ThrowIfCancellationRequested();
            // Each search applies the chooser as soon as its own controller's reactivation
            // completes. If the token is cancelled before a continuation runs, that task is
            // cancelled. If a reactivation fails, Result throws inside the continuation, and the
            // error surfaces when the loop reads that task's Result.
            var searchingFittingStorageTasks = activationTasks.Select(async activationTask =>
            {
                return await activationTask.ContinueWith(doneActivationTask =>
                {
                    IStorageController result = doneActivationTask.Result;
                    return result == null || !storageChoser(result) ? null : result;
                }, token);
            }).ToList();

            IStorageController fittingStorage = null;
            // Returns the first accepting controller in completion order, not list order. If slow
            // A and fast B both accept, B is returned. Finished tasks with null results are
            // removed, so the result is null once all have finished without a match. Searches
            // still running after a match are not awaited.
            while (searchingFittingStorageTasks.Count > 0)
            {
                token.ThrowIfCancellationRequested();
                var taskFinished = await Task.WhenAny(searchingFittingStorageTasks);

                var localFolderResult = taskFinished.Result;

                if (localFolderResult != null)
                {
                    fittingStorage = localFolderResult;
                    break;
                }

                searchingFittingStorageTasks.Remove(taskFinished);
            }

            return fittingStorage;
        }
    }
}
