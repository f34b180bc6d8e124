using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;


namespace Vellalia.Shared.FileHandling.Storages {

    /// <summary>
    /// Implements INotifyPropertyChanged, so bindings can follow state such as ModelIsBusy.
    /// </summary>
    public interface IStorageController : INotifyPropertyChanged {

        /// <summary>
        /// Model for the Path structure
        /// </summary>
        IStorageModel StorageModel { get; }

        /// <summary>
        /// Controls if the Storage is Busy
        /// </summary>
        bool ModelIsBusy { get; }

        /// <summary>
        /// Displayname on the main selection
        /// </summary>
        string DisplayTitle { get; }

        /// <summary>
        /// Displayname of the root element
        /// </summary>
        string DisplaySubTitle { get; }

        string DisplayFolderPath { get; }

        Task<bool> TryNavigateToFolderAsync(IFolderModel folder);

        /// <summary>
        /// Check CanHandleFile first, because the file may belong to another controller.
        /// </summary>
        Task<bool> TryNavigateToFolderOfFileAsync(IUniversalFile file);

        /// <summary>
        /// Trying to reactivate the current storage model in case of a session timeout. This oeration
        /// will run in background and simply wait until the Model is activated again OR the given 
        /// operation was cancelled.
        /// 
        /// IMPORTANT: This method call will be executed syncronized with the UI thread so no need to
        /// call SynchronizationContext.Send(...) syncronous operation
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Task<Task> GetReactivationTaskAsync(CancellationToken token);

        /// <summary>
        /// Trying to reactivate the current storage model in case of a session timeout. This oeration
        /// will run in background and simply wait until the Model is activated again OR the given 
        /// operation was cancelled.
        /// 
        /// IMPORTANT: This method call will be executed syncronized with the UI thread so no need to
        /// call SynchronizationContext.Send(...) syncronous operation
        /// </summary>
        /// <param name="acc"></param>
        /// <param name="activationsCancellationToken"></param>
        /// <returns></returns>
        Task GetSilentReactivationTask(object acc, CancellationToken activationsCancellationToken);

        /// <summary>
        /// Checks if the current Storage Controller is active (=session is still available)
        /// and removes the storage if this is not the case. This method is used on app startup
        /// to cleanup unused storages
        /// </summary>
        /// <returns></returns>
        Task TryRemoveConnectedAccount();

        /// <summary>
        /// This method will return all IStorageController instances that are controlling
        /// the same storage
        /// </summary>
        IList<IStorageController> GetAllSimilarControllers(IList<IStorageController> allControllers);
        /// <summary>
        /// The result is what IStorageProvider.ProvideStorageAsync takes, so a controller can be
        /// rebuilt from it.
        /// </summary>
        StorageConfiguration ProvideStorageConfiguration();

        /// <summary>
        /// Ask the right controller first; CanHandleFile and CanHandlePath decide which controller
        /// owns the item.
        /// </summary>
        bool CanHandleFile(IUniversalFile fileToHandle);

        bool CanHandlePath(string path);

        /// <summary>
        /// This is the path-based counterpart of TryNavigateToFolderAsync, for paths that
        /// CanHandlePath accepts.
        /// </summary>
        Task<bool> TryNavigateToFolderUsingPathAsync(string path);

        Task<string> GetUniqueFileName(string fileName);
    }
}
