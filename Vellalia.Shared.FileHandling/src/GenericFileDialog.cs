using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;

namespace Vellalia.Shared.FileHandling
{
    /// <summary>
    /// Base for open/save dialogs. Derived classes must call Initialize before using any other
    /// member, since View and ViewModel stay null until then.
    /// </summary>
    public abstract class GenericFileDialog : IDisposable
    {
        protected abstract IFileDialogView CreateView();

        private bool m_ShowDialogOk;

        protected GenericFileDialog(DialogType dialogType)
        {
            DialogType = dialogType;
        }

        protected void Initialize()
        {
            // The view is created first because CreateViewModel reads View.SynchronizationContext
            // and hands the view model back to the view.
            View = CreateView();
            ViewModel = CreateViewModel(View);
        }

        protected virtual FileHandlingViewModel CreateViewModel(IFileDialogView view)
        {
            var userInterfaceDelegateConfiguration =
                new UserInterfaceDelegateConfiguration(
                    view.RemoveStoragePrompt,
                    view.CreatePrompt,
                    view.OverwritePrompt,
                    view.ChoseFolder,
                    view.BrowseLocalFileDelegate,
#pragma warning disable VSTHRD101
                    view.Close);
#pragma warning restore VSTHRD101
            // Passing the view's synchronization context lets the view model post list updates
            // back to the UI thread.
            var fileHandlingViewModel = new FileHandlingViewModel(DialogType, userInterfaceDelegateConfiguration, View.SynchronizationContext);
            View.SetViewModel(fileHandlingViewModel);
            return fileHandlingViewModel;
        }

        protected DialogType DialogType { get; }

        protected IFileDialogView View { get; private set; }

        protected FileHandlingViewModel ViewModel { get; private set; }

        public bool ShowDialog()
        {
            // Remembered so GetUniversalFileAsync returns null after a cancelled dialog instead of
            // asking the view model.
            m_ShowDialogOk = View.ShowDialog();
            return m_ShowDialogOk;
        }

        public string LocationsHeaderText
        {
            get { return ViewModel.LocationsHeaderText; }
            set { ViewModel.LocationsHeaderText = value; }
        }

        public string AddStorageHeaderText
        {
            get { return ViewModel.AddStorageHeaderText; }
            set { ViewModel.AddStorageHeaderText = value; }
        }

        public string AddStorageSubHeaderText
        {
            get { return ViewModel.AddStorageSubHeaderText; }
            set { ViewModel.AddStorageSubHeaderText = value; }
        }

        public string Filter
        {
            get { return ViewModel.Filter; }
            set { ViewModel.Filter = value; }
        }

        public int FilterIndex
        {
            get { return ViewModel.FilterIndex; }
            set { ViewModel.FilterIndex = value; }
        }

        public string DefaultExt
        {
            get { return ViewModel.DefaultExt; }
            set { ViewModel.DefaultExt = value; }
        }

        public string Title
        {
            get { return ViewModel.Title; }
            set { ViewModel.Title = value; }
        }

        public void RegisterFileIcons(IDictionary<string, Bitmap> icons)
        {
            ViewModel.RegisterFileIcons(icons);
        }

        public void Dispose()
        {
            // View is null if Initialize was never called, so the null check lets Dispose run on a
            // half-built dialog.
            View?.Dispose();
        }

        public FileHandlingStoragesConfiguration GetStorageConfigurations()
        {
            return ViewModel.GetStorageConfigurations();
        }

        /// <summary>
        /// Async variant of InitializeStorages to allow awaiting the InitializeStorages task.
        /// The current thread and the UI will wait until the task has been finished.
        /// Intended for use in a async context. 
        /// </summary>
        /// <param name="storageConfigurations">Information to access storages</param>
        /// <param name="folderIdentifier">Path or URL of a folder to browse to</param>
        /// <returns>Boolean whether initialization succeeded</returns>
        public async Task<bool> InitializeStoragesAsync(FileHandlingStoragesConfiguration storageConfigurations, string folderIdentifier)
        {
            try
            {
                // ConfigureAwait(false) keeps the continuation off the UI context, so the blocking
                // wrappers below do not deadlock.
                return await ViewModel.InitializeStorages(storageConfigurations, folderIdentifier).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // The view reports the error, then it is rethrown so async callers still see the
                // failure.
                View.HandleException(ex);
                throw;
            }
        }

        /// <summary>
        /// Browses to a folder to display defined through a file path or a URL.
        /// Timing can vary from within milliseconds to multiple seconds (MS Graph) or even about a minute (OneDrive sometimes)
        /// Use this version within an UI context or GUI thread to keep it responsive and watch for still running async tasks.
        /// </summary>
        /// <param name="storageConfigurations">Information to access storages</param>
        /// <param name="folderIdentifier">Path or URL of a folder to browse to</param>
        /// <returns>Boolean whether initialization succeeded</returns>
        public bool InitializeStorages(FileHandlingStoragesConfiguration storageConfigurations, string folderIdentifier)
        {
            try
            {
                // Task.Run moves the async work to the thread pool, so blocking on it from the UI
                // thread cannot deadlock on the UI context.
                var task = Task.Run(()=> InitializeStoragesAsync(storageConfigurations, folderIdentifier));
                return task.GetAwaiter().GetResult();
            }
            catch
            {
                // Any exception, including one already shown by HandleException, is turned into
                // false for synchronous callers.
                return false;
            }
        }

        /// <summary>
        /// Async variant of InitializeStorages to allow awaiting the InitializeStorages task.
        /// The current thread and the UI will wait until the task has been finished.
        /// Intended for use in a async context. 
        /// </summary>
        /// <param name="storageConfigurations">Information to access storages</param>
        /// <param name="file">File or folder to browse to</param>
        /// <returns>Boolean whether initialization succeeded</returns>
        public async Task<bool> InitializeStoragesAsync(FileHandlingStoragesConfiguration storageConfigurations, IUniversalFile file)
        {

            try
            {
                // The third argument is passed as false on every call from this class.
                return await ViewModel.InitializeStorages(storageConfigurations, file, false).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                View.HandleException(ex);
                throw;
            }
        }

        /// <summary>
        /// Browses to a folder to display defined through file.
        /// Timing can vary from within milliseconds to multiple seconds (MS Graph) or even about a minute (OneDrive sometimes)
        /// Use this version within an UI context or GUI thread to keep it responsive and watch for still running async tasks.
        /// </summary>
        /// <param name="storageConfigurations">Information to access storages</param>
        /// <param name="file">File or folder to browse to</param>
        /// <returns>Boolean whether initialization succeeded</returns>
        public bool InitializeStorages(FileHandlingStoragesConfiguration storageConfigurations, IUniversalFile file)
        {
            try
            {
                var task = Task.Run(()=> InitializeStoragesAsync(storageConfigurations, file));
                return task.GetAwaiter().GetResult();
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Async variant of InitializeStorages to allow awaiting the InitializeStorages task.
        /// The current thread and the UI will wait until the task has been finished.
        /// Intended for use in a async context. 
        /// </summary>
        /// <param name="storageConfigurations">Information to access storages</param>
        /// <returns>Boolean whether initialization succeeded</returns>
        public async Task<bool> InitializeStoragesAsync(FileHandlingStoragesConfiguration storageConfigurations)
        {
            try
            {
                return await ViewModel.InitializeStorages(storageConfigurations).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                View.HandleException(ex);
                throw;
            }
        }

        /// <summary>
        /// Browses to a folder to display defined through file.
        /// Timing can vary from within milliseconds to multiple seconds (MS Graph) or even about a minute (OneDrive sometimes)
        /// Use this version within an UI context or GUI thread to keep it responsive and watch for still running async tasks.
        /// </summary>
        /// <param name="storageConfigurations">Information to access storages</param>
        /// <returns>Boolean whether initialization succeeded</returns>
        public bool InitializeStorages(FileHandlingStoragesConfiguration storageConfigurations)
        {
            try
            {
                var task = Task.Run(()=> InitializeStoragesAsync(storageConfigurations));
                // Like the other overloads, the view model's result is returned.
                return task.GetAwaiter().GetResult();
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a universal file wrapper containing access information to the selected file to be used in application via data loss prevention and/or saving functionality.
        /// The current thread and the UI will wait until the task has been finished.
        /// Intended for use within a non-async/await context.
        /// </summary>
        /// <returns>IUniversalFile of selected file or null</returns>
        public IUniversalFile GetUniversalFile()
        {
            // Runs on the thread pool so the await inside does not need the caller's context while
            // the caller blocks.
            return Task.Run(async () =>
                {
                    return await GetUniversalFileAsync();
                })
                .GetAwaiter()
                .GetResult();
        }

        /// <summary>
        /// Async variant of GetUniversalFile to allow awaiting the GetUniversalFile task.
        /// Intended for use in a async/await context.
        /// </summary>
        /// <returns>IUniversalFile of selected file or null</returns>
        public async Task<IUniversalFile> GetUniversalFileAsync()
        {
            return m_ShowDialogOk ? (await ViewModel.GetUniversalFileAsync()) : null;
        }
    }
}
