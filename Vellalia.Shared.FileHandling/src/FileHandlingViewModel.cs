/*
 * Backs a file open or save dialog over local folders, Dropbox and Google Drive. The commands
 * built in the constructor mostly run inside RunBusyAsync, and changes of storage or folder end in
 * OnCurrentFolderChanged, which clears the selection, sets FolderPath and refills
 * FilteredDirectoryItemModels. InitializeStorages fills Storages from a saved configuration and
 * picks the selected storage, and GetStorageConfigurations returns the list in the same form for
 * saving. On closing, CanCloseView checks the file name, and GetUniversalFileAsync turns it, or a
 * file from the native local dialog, into an IUniversalFile. Notifications and list changes go
 * through InvokeOnUserInterface to the view's synchronization context.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Google.Apis.Auth.OAuth2;
using Vellalia.Shared.FileHandling.Commands;
using Vellalia.Shared.FileHandling.Exceptions;
using Vellalia.Shared.FileHandling.Properties;
using Vellalia.Shared.FileHandling.Storages;
using Vellalia.Shared.FileHandling.Storages.Dropbox;
using Vellalia.Shared.FileHandling.Storages.GoogleDrive;
using Vellalia.Shared.FileHandling.Storages.LocalDrive;
using Vellalia.Shared.FileHandling.UniversalFiles;
using log4net;

namespace Vellalia.Shared.FileHandling
{
    /// <summary>
    /// Model of the generic open/save dialog: the storages and the one selected, the filtered
    /// items of its current folder, the file name and the filter. Changes and list updates reach
    /// the view on the synchronization context it passed in.
    /// </summary>
    public class FileHandlingViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Prefix of a folder path shortened by GetBestFittingFolderPathText.
        /// </summary>
        private const string Ellipsis = "...";

        /// <summary>
        /// Lazy, so the logger is fetched only when the first message is logged.
        /// </summary>
        private readonly Lazy<ILog> m_Log = new Lazy<ILog>(() => LogManager.GetLogger(nameof(FileHandlingViewModel)));
        private readonly DialogType m_DialogType;
        private readonly UserInterfaceDelegateConfiguration m_UserInterface;
        /// <summary>
        /// May be null; InvokeOnUserInterface then runs every action on the calling thread.
        /// </summary>
        private readonly SynchronizationContext m_SynchronizationContext;
        /// <summary>
        /// The same instance is passed to all three providers and receives the icons given to
        /// RegisterFileIcons.
        /// </summary>
        private readonly ImageHandler m_ImageHandler = new ImageHandler();
        /// <summary>
        /// Never replaced, so after CancelInitialization the reactivations in SelectStorageAsync
        /// also get a cancelled token.
        /// </summary>
        private readonly CancellationTokenSource m_InitializationCancellation = new CancellationTokenSource();

        /// <summary>
        /// Filter entries as pairs of description and file name patterns.
        /// </summary>
        private IList<KeyValuePair<string, string[]>> m_FilterEntries = new List<KeyValuePair<string, string[]>>();
        /// <summary>
        /// A file chosen through the native dialog of the local file system; it ends the dialog.
        /// </summary>
        private string m_LocalFilePath;

        private string m_Title;
        private string m_LocationsHeaderText = Resources.HeaderTextLocations;
        private string m_AddStorageHeaderText = Resources.HeaderTextAddStorage;
        private string m_AddStorageSubHeaderText = Resources.SubHeaderTextAddStorage;
        private string m_Filter;
        /// <summary>
        /// Starts at -1, meaning no filter entry, so MatchesFilter lets every file through until
        /// Filter is set.
        /// </summary>
        private int m_FilterIndex = -1;
        private string m_FileName;
        private State m_State;
        private string m_FolderPath;
        private FileDialogMode m_CurrentContent;
        private IStorageController m_SelectedStorage;
        private IDirectoryItemModel m_SelectedDirectoryItem;

        public FileHandlingViewModel(DialogType dialogType, UserInterfaceDelegateConfiguration userInterfaceDelegateConfiguration,
            SynchronizationContext synchronizationContext)
        {
            m_DialogType = dialogType;
            m_UserInterface = userInterfaceDelegateConfiguration;
            m_SynchronizationContext = synchronizationContext;
            // Starts as the open or save caption from SelectAndCloseTitle; the Title setter can
            // replace it later.
            m_Title = SelectAndCloseTitle;

            // One provider each for local folders, Dropbox and Google Drive; AddStoragesCommand
            // takes one of them as its parameter.
            StorageProviders = new List<IStorageProvider>
            {
                new StorageProviderLocal(m_ImageHandler),
                new StorageProviderDropbox(m_ImageHandler),
                new StorageProviderGoogleDrive(m_ImageHandler)
            };
            Storages = new ObservableBindingListCollection<IStorageController>(synchronizationContext);
            // HasStorage is computed from Storages.Count, so every add, remove or clear raises its
            // change notification.
            Storages.CollectionChanged += (sender, args) => OnPropertyChanged(nameof(HasStorage));
            FilteredDirectoryItemModels = new ObservableBindingListCollection<IDirectoryItemModel>(synchronizationContext);

            // Not wrapped in RunBusyAsync: it opens the native dialog synchronously and may close
            // the view.
            SelectLocalFileCommand = new AsyncCommand(SelectLocalFileAsync);
            // Each of the remaining commands runs inside RunBusyAsync, so State shows Busy while
            // it works and a cancelled sign-in is only logged.
            AddStoragesCommand = new AsyncCommand<IStorageProvider>(provider => RunBusyAsync(() => AddStoragesAsync(provider)));
            RemoveStorageCommand = new AsyncCommand<IStorageController>(storage => RunBusyAsync(() => RemoveStorageAsync(storage)));
            SelectStorageCommand = new AsyncCommand<IStorageController>(storage => RunBusyAsync(() => SelectStorageAsync(storage)));
            ExecuteDirectoryItemCommand = new AsyncCommand<IDirectoryItemModel>(item => RunBusyAsync(() => ExecuteDirectoryItemAsync(item)));
            NavigateToParentCommand = new AsyncCommand(() => RunBusyAsync(NavigateToParentAsync));
            NavigateToRootCommand = new AsyncCommand(() => RunBusyAsync(NavigateToRootAsync));
            RefreshStorageCurrentFolderCommand = new AsyncCommand(() => RunBusyAsync(RefreshStorageCurrentFolderAsync));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised before FilteredDirectoryItemModels is refilled; DirectoryItemsFiltered follows.
        /// </summary>
        public event EventHandler DirectoryItemsFiltering;

        public event EventHandler DirectoryItemsFiltered;

        #region Properties

        public IList<IStorageProvider> StorageProviders { get; }

        public ObservableBindingListCollection<IStorageController> Storages { get; }

        /// <summary>
        /// The folders and the files matching the filter of the selected storage's current folder.
        /// </summary>
        public ObservableBindingListCollection<IDirectoryItemModel> FilteredDirectoryItemModels { get; }

        public string Title
        {
            get => m_Title;
            set => SetField(ref m_Title, value);
        }

        public string LocationsHeaderText
        {
            get => m_LocationsHeaderText;
            set => SetField(ref m_LocationsHeaderText, value);
        }

        public string AddStorageHeaderText
        {
            get => m_AddStorageHeaderText;
            set => SetField(ref m_AddStorageHeaderText, value);
        }

        public string AddStorageSubHeaderText
        {
            get => m_AddStorageSubHeaderText;
            set => SetField(ref m_AddStorageSubHeaderText, value);
        }

        public string SelectAndCloseTitle => m_DialogType == DialogType.Save ? Resources.DialogTitleSave : Resources.DialogTitleOpen;

        /// <summary>
        /// Filter as the Windows Forms file dialogs take it, e.g. "Text files (*.txt)|*.txt|All
        /// files (*.*)|*.*".
        /// </summary>
        public string Filter
        {
            get => m_Filter;
            set
            {
                var entries = new List<KeyValuePair<string, string[]>>();
                // Splits on '|' into pairs of description and patterns; an unpaired last part is
                // dropped. Example: "Text|*.txt;*.log|All|*.*" gives two entries, the first with
                // patterns *.txt and *.log; null gives no entry.
                var parts = (value ?? string.Empty).Split('|');
                for (int i = 0; i + 1 < parts.Length; i += 2)
                {
                    entries.Add(new KeyValuePair<string, string[]>(parts[i], parts[i + 1].Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)));
                }

                m_FilterEntries = entries;
                m_Filter = value;
                OnPropertyChanged();
                // Clamps the old index into the new list: with 2 entries, 5 becomes 1 and -1
                // becomes 0; with none it is -1. The refresh below is still needed because the
                // index may stay the same while the patterns changed.
                FilterIndex = entries.Count == 0 ? -1 : Math.Max(0, Math.Min(FilterIndex, entries.Count - 1));
                UpdateDirectoryItems();
            }
        }

        /// <summary>
        /// Built anew on each read from the parsed filter, in filter order, so FilterIndex also
        /// indexes this list.
        /// </summary>
        public IList<string> FileExtensionDescriptions => m_FilterEntries.Select(entry => entry.Key).ToList();

        /// <summary>
        /// Zero-based index of the filter entry in use; -1 without filter.
        /// </summary>
        public int FilterIndex
        {
            get => m_FilterIndex;
            set
            {
                // Refreshes only on a real change; the value is not range-checked, and
                // MatchesFilter treats an out-of-range index as no filter.
                if (SetField(ref m_FilterIndex, value))
                {
                    UpdateDirectoryItems();
                }
            }
        }

        /// <summary>
        /// Extension, without dot, added to a file name without one; when not set, the extension
        /// of the filter entry in use.
        /// </summary>
        public string DefaultExt { get; set; }

        public string FileName
        {
            get => m_FileName;
            set => SetField(ref m_FileName, value);
        }

        public State State
        {
            get => m_State;
            private set => SetField(ref m_State, value);
        }

        public string FolderPath
        {
            get => m_FolderPath;
            private set => SetField(ref m_FolderPath, value);
        }

        public FileDialogMode CurrentContent
        {
            get => m_CurrentContent;
            private set => SetField(ref m_CurrentContent, value);
        }

        public bool HasStorage => Storages.Count > 0;

        public IStorageController SelectedStorage
        {
            get => m_SelectedStorage;
            set
            {
                // Assigning the same storage again does nothing, which is why SelectStorageAsync
                // calls OnCurrentFolderChanged itself after reactivation.
                if (SetField(ref m_SelectedStorage, value))
                {
                    OnPropertyChanged(nameof(SelectedStorageNotNull));
                    OnCurrentFolderChanged();
                }
            }
        }

        public bool SelectedStorageNotNull => SelectedStorage != null;

        /// <summary>
        /// The comparison with true turns the null of a missing storage into false.
        /// </summary>
        public bool SelectedStorageIsActive => SelectedStorage?.StorageModel.IsActive == true;

        /// <summary>
        /// NavigateToParentAllowed is only read once the storage is active, which also rules out a
        /// null SelectedStorage.
        /// </summary>
        public bool NavigationToParentAllowed => SelectedStorageIsActive && SelectedStorage.StorageModel.NavigateToParentAllowed;

        public IDirectoryItemModel SelectedDirectoryItem
        {
            get => m_SelectedDirectoryItem;
            private set => SetField(ref m_SelectedDirectoryItem, value);
        }

        #endregion

        #region Commands

        public IAsyncCommand SelectLocalFileCommand { get; }

        public IAsyncCommand<IStorageProvider> AddStoragesCommand { get; }

        public IAsyncCommand<IStorageController> RemoveStorageCommand { get; }

        public IAsyncCommand<IStorageController> SelectStorageCommand { get; }

        /// <summary>
        /// Opens a folder, or takes a file and closes the dialog.
        /// </summary>
        public IAsyncCommand<IDirectoryItemModel> ExecuteDirectoryItemCommand { get; }

        public IAsyncCommand NavigateToParentCommand { get; }

        public IAsyncCommand NavigateToRootCommand { get; }

        public IAsyncCommand RefreshStorageCurrentFolderCommand { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Each pair goes to m_ImageHandler.RegisterFileImage in dictionary order.
        /// </summary>
        public void RegisterFileIcons(IDictionary<string, Bitmap> icons)
        {
            foreach (var icon in icons)
            {
                m_ImageHandler.RegisterFileImage(icon.Key, icon.Value);
            }
        }

        public void ShowAddStorageAccount()
        {
            CurrentContent = FileDialogMode.AddStorageAccount;
        }

        public void CancelInitialization()
        {
            // InitializeStoragesAsync checks the token itself only once, after
            // CreateStoragesAsync; the later steps just get the token passed on.
            m_InitializationCancellation.Cancel();
        }

        /// <summary>
        /// The storages as configurations, in list order, with the selected one's index.
        /// </summary>
        public FileHandlingStoragesConfiguration GetStorageConfigurations()
        {
            // IndexOf gives -1 when SelectedStorage is null or no longer listed, which
            // FileHandlingStoragesConfiguration reads as no selection.
            return new FileHandlingStoragesConfiguration(Storages.Select(storage => storage.ProvideStorageConfiguration()).ToList(),
                Storages.IndexOf(SelectedStorage));
        }

        public async Task<bool> InitializeStorages(FileHandlingStoragesConfiguration storageConfigurations)
        {
            // Without locating delegates the default storage is selected, and the result only
            // tells whether one was found.
            return await InitializeStoragesAsync(storageConfigurations, null, null);
        }

        /// <summary>
        /// Selects the storage that holds the folder and opens the folder.
        /// </summary>
        public async Task<bool> InitializeStorages(FileHandlingStoragesConfiguration storageConfigurations, string folderIdentifier)
        {
            // An empty identifier falls back to plain initialization.
            if (string.IsNullOrEmpty(folderIdentifier))
            {
                return await InitializeStorages(storageConfigurations);
            }

            // The lambdas capture folderIdentifier; InitializeStoragesAsync calls the first to
            // pick a storage and the second only if that returned one.
            return await InitializeStoragesAsync(storageConfigurations,
                (storages, defaultStorage, token) => StorageInitializationHelper.GetFittingStorage(storages, folderIdentifier, defaultStorage, token),
                (storage, token) => StorageInitializationHelper.TryNavigate(storage, folderIdentifier, token));
        }

        /// <summary>
        /// Selects the storage that holds the file and opens the file's folder; with preselectFile
        /// the file's name becomes the file name.
        /// </summary>
        public async Task<bool> InitializeStorages(FileHandlingStoragesConfiguration storageConfigurations, IUniversalFile file, bool preselectFile)
        {
            if (file == null)
            {
                return await InitializeStorages(storageConfigurations);
            }

            // Set before the storages load, so the name stays even when the file's storage is not
            // found.
            if (preselectFile)
            {
                FileName = file.FileNameWithoutPath;
            }

            return await InitializeStoragesAsync(storageConfigurations,
                (storages, defaultStorage, token) => StorageInitializationHelper.GetFittingStorage(storages, file, defaultStorage, token),
                (storage, token) => StorageInitializationHelper.TryNavigate(storage, file, token));
        }

        /// <summary>
        /// The file the dialog was closed with: a local file chosen through the native dialog, or
        /// the file name in the current folder of the selected storage.
        /// </summary>
        public async Task<IUniversalFile> GetUniversalFileAsync()
        {
            // A local file from the native dialog takes precedence over any storage selection.
            if (m_LocalFilePath != null)
            {
                return new UniversalFileLocal(m_LocalFilePath);
            }

            var storageModel = SelectedStorage?.StorageModel;
            var folder = storageModel?.CurrentFolder;
            // Null when no storage is selected, there is no current folder, or no file name was
            // entered.
            if (folder == null || string.IsNullOrEmpty(FileName))
            {
                return null;
            }

            // An existing item supplies the cloud file's id; for a name not in the folder the id
            // passed is null for Dropbox and empty for Google Drive.
            var fileModel = FindItem(folder, FileName) as IFileModel;
            switch (storageModel.StorageType)
            {
                case StorageType.Local:
                    // Local paths use Path.Combine; the cloud paths below are joined with '/'.
                    return new UniversalFileLocal(Path.Combine(folder.Path, FileName));
                case StorageType.Dropbox:
                    // The account is looked up by the storage's owner name, and for Dropbox the
                    // result is cast to the access token string.
                    var accessToken = (string)await AccountHandler.GetOrCreateAccountAsync(StorageType.Dropbox, storageModel.OwnerAccountName);
                    return await UniversalFileDropbox.CreateAsync(accessToken, folder.Path + Constants.PathSeparator + FileName,
                        (fileModel as FileDropboxModel)?.FileData.AsFile.Id);
                case StorageType.GoogleDrive:
                    var credential = (UserCredential)await AccountHandler.GetOrCreateAccountAsync(StorageType.GoogleDrive, storageModel.OwnerAccountName);
                    // The current folder of a Google Drive storage is cast to
                    // FolderGoogleDriveModel for its PathName and PathId.
                    var googleDriveFolder = (FolderGoogleDriveModel)folder;
                    return await UniversalFileGoogleDrive.CreateAsync(credential, new GoogleDriveService(credential),
                        googleDriveFolder.PathName + Constants.PathSeparator + FileName, googleDriveFolder.PathId,
                        (fileModel as FileGoogleDriveModel)?.FileData.Id ?? string.Empty);
                default:
                    // Any other storage type gives no file.
                    return null;
            }
        }

        /// <summary>
        /// Decides whether the dialog may close with OK. A file name of a folder opens that folder
        /// instead. Saving over an existing file asks to overwrite, opening a missing file asks to
        /// create it.
        /// </summary>
        public bool CanCloseView()
        {
            // A local file chosen through the native dialog has already closed the dialog, so it
            // is accepted without checks.
            if (m_LocalFilePath != null)
            {
                return true;
            }

            var folder = SelectedStorageIsActive ? SelectedStorage.StorageModel.CurrentFolder : null;
            // UpdateFileNameValidate(true) also trims the name and may append the default
            // extension, so the lookup below uses the final name.
            if (folder == null || !UpdateFileNameValidate(true))
            {
                return false;
            }

            var item = FindItem(folder, FileName);
            if (item is IFolderModel subFolder)
            {
                // The folder is opened without awaiting the command, and the dialog stays open.
                ExecuteDirectoryItemCommand.ExecuteAsync(subFolder);
                return false;
            }

            if (m_DialogType == DialogType.Save)
            {
                // Save accepts a new name, or an existing one if the overwrite prompt agrees;
                // Open, below, accepts an existing item, or a missing one if the create prompt
                // agrees.
                return item == null || m_UserInterface.OverwritePrompt();
            }

            return item != null || m_UserInterface.CreatePrompt();
        }

        /// <summary>
        /// Trims the file name and, with addExtension, adds the default extension to a name
        /// without one that names no item of the current folder. False for an empty name or one
        /// with invalid characters.
        /// </summary>
        public bool UpdateFileNameValidate(bool addExtension)
        {
            // Example: " report " with DefaultExt "txt" becomes "report.txt" if the folder has no
            // item named "report", and stays "report" if it has. An invalid name leaves FileName
            // untouched.
            var fileName = FileName?.Trim();
            if (string.IsNullOrEmpty(fileName) || fileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                return false;
            }

            var folder = SelectedStorageIsActive ? SelectedStorage.StorageModel.CurrentFolder : null;
            var defaultExtension = GetDefaultExtension();
            // The lookup keeps an existing item without extension, such as a folder named "docs",
            // from becoming "docs.txt".
            if (addExtension && !Path.HasExtension(fileName) && defaultExtension != null
                && (folder == null || FindItem(folder, fileName) == null))
            {
                fileName += "." + defaultExtension;
            }

            FileName = fileName;
            return true;
        }

        /// <summary>
        /// Removes the default extension from the file name, since it is added again on closing.
        /// </summary>
        public void UpdateFileNameRestore()
        {
            // Example: with default extension "txt", "report.TXT" becomes "report", since the
            // comparison ignores case, while "report.log" stays.
            var defaultExtension = GetDefaultExtension();
            if (!string.IsNullOrEmpty(FileName) && defaultExtension != null
                && string.Equals(Path.GetExtension(FileName), "." + defaultExtension, StringComparison.InvariantCultureIgnoreCase))
            {
                FileName = Path.GetFileNameWithoutExtension(FileName);
            }
        }

        /// <summary>
        /// Selects a directory item; a file also becomes the file name, unless the selection is
        /// only restored after sorting.
        /// </summary>
        public void SetSelectedDirectoryItem(IDirectoryItemModel item, bool isSorting)
        {
            // Selecting a folder leaves the typed file name as it is.
            SelectedDirectoryItem = item;
            if (!isSorting && item is IFileModel)
            {
                FileName = item.Name;
            }
        }

        /// <summary>
        /// The folder path shortened from its start, "... > b > c", until it fits the width.
        /// </summary>
        public string GetBestFittingFolderPathText(int width, Font font)
        {
            // Without path items, FolderPath is returned unshortened even if it is too wide.
            string text = FolderPath ?? string.Empty;
            var items = SelectedStorage?.StorageModel.FullPathItems;
            if (items == null)
            {
                return text;
            }

            // The 1x1 bitmap only supplies a Graphics for MeasureString.
            using (var bitmap = new Bitmap(1, 1))
            using (var graphics = Graphics.FromImage(bitmap))
            {
                // Each round drops one more leading item: with items a, b, c it tries FolderPath,
                // then "... > b > c", then "... > c", and stops at the last item even if that is
                // still too wide.
                for (int skip = 1; skip < items.Count && graphics.MeasureString(text, font).Width > width; skip++)
                {
                    text = Ellipsis + Constants.DisplayFolderPathSeparator + string.Join(Constants.DisplayFolderPathSeparator, items.Skip(skip));
                }
            }

            return text;
        }

        #endregion

        #region Command implementations

        private async Task SelectLocalFileAsync()
        {
            // The await completes at once, so the rest runs synchronously on the caller's thread.
            await Task.CompletedTask;
            var filePath = m_UserInterface.BrowseLocalFile();
            if (!string.IsNullOrEmpty(filePath))
            {
                // Once set, CanCloseView and GetUniversalFileAsync use this path.
                m_LocalFilePath = filePath;
                m_UserInterface.Close(CloseDialogResult.Ok);
            }
        }

        /// <summary>
        /// Adds the storages of a chosen local folder or of a signed-in account, or selects the
        /// one already listed.
        /// </summary>
        private async Task AddStoragesAsync(IStorageProvider provider)
        {
            // For a local storage the chosen folder is the account; for a cloud storage the
            // account is fetched or created with an empty owner name. Null means nothing is added.
            object account = provider.StorageType == StorageType.Local
                ? m_UserInterface.ChoseFolder()
                : await AccountHandler.GetOrCreateAccountAsync(provider.StorageType, string.Empty);
            if (account == null)
            {
                return;
            }

            IStorageController storageToSelect = null;
            // One account may yield several storages; one already listed with the same type,
            // subtype, owner and root path is reused, others are appended, and the last one
            // handled is selected.
            foreach (var storage in await provider.ProvideStoragesAsync(account))
            {
                if (!storage.StorageModel.IsActive)
                {
                    // An inactive storage is reactivated silently with the same account before its
                    // configuration is compared.
                    await storage.GetSilentReactivationTask(account, CancellationToken.None);
                }

                var configuration = storage.ProvideStorageConfiguration();
                storageToSelect = Storages.FirstOrDefault(listed => IsSameStorage(listed.ProvideStorageConfiguration(), configuration));
                if (storageToSelect == null)
                {
                    storageToSelect = storage;
                    Storages.Add(storage);
                }
            }

            if (storageToSelect != null)
            {
                await SelectStorageAsync(storageToSelect);
            }
        }

        private async Task RemoveStorageAsync(IStorageController storage)
        {
            // The connected account is removed first; losing the selected storage switches the
            // view to adding a storage.
            await storage.TryRemoveConnectedAccount();
            Storages.Remove(storage);
            if (Equals(SelectedStorage, storage))
            {
                SelectedStorage = null;
                ShowAddStorageAccount();
            }
        }

        /// <summary>
        /// Selects the storage and shows its current folder. An inactive storage is reactivated
        /// first, which signs in to a cloud storage again; a local folder that is still missing
        /// may be removed from the list.
        /// </summary>
        private async Task SelectStorageAsync(IStorageController storage)
        {
            // Selected first, so the view shows the storage while it reactivates.
            SelectedStorage = storage;
            if (!storage.StorageModel.IsActive)
            {
                try
                {
                    // GetReactivationTaskAsync yields a task whose result is the reactivation
                    // task, hence the double await.
                    await await storage.GetReactivationTaskAsync(m_InitializationCancellation.Token);
                }
                catch (Exception e) when (storage.StorageModel.StorageType == StorageType.Local)
                {
                    // Only a local storage's failure is caught here; a cloud failure reaches
                    // RunBusyAsync, which catches only AuthenticationCancelledException.
                    m_Log.Value.Info($"{nameof(SelectStorageAsync)}: {storage.StorageModel.RootPath} is not available: {e.Message.Trim()}");
                }

                // A local folder still inactive may be removed if the user agrees; otherwise it
                // stays selected but inactive.
                if (!storage.StorageModel.IsActive && storage.StorageModel.StorageType == StorageType.Local
                    && m_UserInterface.RemoveStoragePrompt(storage.StorageModel.RootPath))
                {
                    await RemoveStorageAsync(storage);
                    return;
                }

                // Needed because SelectedStorage was set before the reactivation and setting it
                // again would not refresh.
                OnCurrentFolderChanged();
            }

            if (storage.StorageModel.IsActive)
            {
                // An inactive storage leaves CurrentContent as it was.
                CurrentContent = FileDialogMode.ShowFileList;
            }
        }

        private async Task ExecuteDirectoryItemAsync(IDirectoryItemModel item)
        {
            if (item is IFolderModel folder)
            {
                // The view is then refreshed from the storage's current folder, whether or not
                // navigation succeeded.
                await SelectedStorage.TryNavigateToFolderAsync(folder);
                OnCurrentFolderChanged();
            }
            else
            {
                SetSelectedDirectoryItem(item, false);
                // A file becomes the file name and the dialog closes with OK.
                m_UserInterface.Close(CloseDialogResult.Ok);
            }
        }

        private async Task NavigateToParentAsync()
        {
            if (NavigationToParentAllowed)
            {
                await SelectedStorage.StorageModel.NavigateToParentFolder();
                OnCurrentFolderChanged();
            }
        }

        private async Task NavigateToRootAsync()
        {
            if (SelectedStorageIsActive)
            {
                await SelectedStorage.StorageModel.NavigateToRootFolder();
                OnCurrentFolderChanged();
                // Going to the root also leaves the add-storage view.
                CurrentContent = FileDialogMode.ShowFileList;
            }
        }

        private async Task RefreshStorageCurrentFolderAsync()
        {
            if (SelectedStorageIsActive)
            {
                await SelectedStorage.StorageModel.RefreshCurrentFolder();
                // The folder stays the same, so only the list is rebuilt and the selection is not
                // cleared.
                UpdateDirectoryItems();
            }
        }

        /// <summary>
        /// Shows the busy state while the action runs. A sign-in cancelled by the user ends the
        /// action without an error.
        /// </summary>
        private async Task RunBusyAsync(Func<Task> action)
        {
            // Available is restored in finally, so exceptions other than a cancelled sign-in still
            // propagate with the state reset.
            State = State.Busy;
            try
            {
                await action();
            }
            catch (AuthenticationCancelledException e)
            {
                m_Log.Value.Info($"Sign-in to {e.StorageType} was cancelled: {e.Message.Trim()}");
            }
            finally
            {
                State = State.Available;
            }
        }

        #endregion

        #region Helpers

        private async Task<bool> InitializeStoragesAsync(FileHandlingStoragesConfiguration storageConfigurations,
            Func<IList<IStorageController>, IStorageController, CancellationToken, Task<IStorageController>> findStorage,
            Func<IStorageController, CancellationToken, Task<bool>> navigate)
        {
            // One token for the whole run; CancelInitialization cancels it.
            var token = m_InitializationCancellation.Token;
            // WorkingInBackground rather than Busy; the finally sets Available again even on
            // failure or cancellation.
            State = State.WorkingInBackground;
            try
            {
                var storages = await StorageInitializationHelper.CreateStoragesAsync(storageConfigurations, StorageProviders);
                // Cancellation here throws OperationCanceledException before Storages is replaced.
                token.ThrowIfCancellationRequested();
                // Storages notifies the view, so it is replaced on the view's context; when
                // posted, this runs after the code below has started.
                InvokeOnUserInterface(() =>
                {
                    Storages.Clear();
                    foreach (var storage in storages)
                    {
                        Storages.Add(storage);
                    }
                });

                // Taken from the saved selection; without locating delegates success only means it
                // exists.
                var selectedStorage = StorageInitializationHelper.GetDefaultStorage(storageConfigurations, storages);
                bool success = selectedStorage != null;
                if (findStorage != null)
                {
                    var fittingStorage = await findStorage(storages, selectedStorage, token);
                    // navigate only runs when a fitting storage was found; otherwise success is
                    // false and the default storage stays selected.
                    success = fittingStorage != null && await navigate(fittingStorage, token);
                    selectedStorage = fittingStorage ?? selectedStorage;
                }

                // Setting SelectedStorage refreshes the folder view; the file list is shown only
                // for an active storage.
                InvokeOnUserInterface(() =>
                {
                    SelectedStorage = selectedStorage;
                    if (SelectedStorageIsActive)
                    {
                        CurrentContent = FileDialogMode.ShowFileList;
                    }
                });
                return success;
            }
            finally
            {
                State = State.Available;
            }
        }

        private void OnCurrentFolderChanged()
        {
            // The old selection belonged to the previous list.
            SelectedDirectoryItem = null;
            // Empty for no storage or an inactive one.
            FolderPath = SelectedStorageIsActive ? SelectedStorage.StorageModel.DisplayFolderPath : string.Empty;
            OnPropertyChanged(nameof(SelectedStorageIsActive));
            OnPropertyChanged(nameof(NavigationToParentAllowed));
            UpdateDirectoryItems();
        }

        /// <summary>
        /// Refills FilteredDirectoryItemModels with the folders and the matching files of the
        /// current folder.
        /// </summary>
        private void UpdateDirectoryItems()
        {
            var folder = SelectedStorageIsActive ? SelectedStorage.StorageModel.CurrentFolder : null;
            // Folders always stay and files must match the filter; the list is built on the
            // calling thread and only the refill runs on the view's context.
            var items = folder?.Items.Where(item => item is IFolderModel || MatchesFilter(item.Name)).ToList()
                ?? new List<IDirectoryItemModel>();
            InvokeOnUserInterface(() =>
            {
                DirectoryItemsFiltering?.Invoke(this, EventArgs.Empty);
                FilteredDirectoryItemModels.Clear();
                foreach (var item in items)
                {
                    FilteredDirectoryItemModels.Add(item);
                }
                DirectoryItemsFiltered?.Invoke(this, EventArgs.Empty);
                // lets the view select the item again
                OnPropertyChanged(nameof(SelectedDirectoryItem));
            });
        }

        private bool MatchesFilter(string fileName)
        {
            // A missing or out-of-range filter index lets every file through.
            if (FilterIndex < 0 || FilterIndex >= m_FilterEntries.Count)
            {
                return true;
            }

            // "*.*" matches every name, even one without a dot; other patterns become anchored
            // case-insensitive expressions with '*' as ".*" and '?' as ".". Example: "*.txt"
            // becomes "^.*\.txt$", matching "Notes.TXT" but not "a.txt.bak".
            return m_FilterEntries[FilterIndex].Value.Any(pattern => pattern == "*.*"
                || Regex.IsMatch(fileName, "^" + Regex.Escape(pattern).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.IgnoreCase));
        }

        private string GetDefaultExtension()
        {
            // DefaultExt takes precedence, and a leading dot is stripped, so ".txt" and "txt" both
            // give "txt".
            if (!string.IsNullOrEmpty(DefaultExt))
            {
                return DefaultExt.TrimStart('.');
            }

            var pattern = FilterIndex >= 0 && FilterIndex < m_FilterEntries.Count ? m_FilterEntries[FilterIndex].Value.FirstOrDefault() : null;
            // Only a first pattern "*.ext" without further wildcards gives an extension: "*.txt"
            // gives "txt", while "*.*" and "a*.txt" give null.
            return pattern != null && pattern.StartsWith("*.") && pattern.IndexOfAny(new[] { '*', '?' }, 2) < 0 ? pattern.Substring(2) : null;
        }

        private static IDirectoryItemModel FindItem(IFolderModel folder, string name)
        {
            // Case-insensitive, so "Report.txt" finds "report.TXT"; if several names differ only
            // by case, the first wins.
            return folder.Items.FirstOrDefault(item => string.Equals(item.Name, name, StringComparison.InvariantCultureIgnoreCase));
        }

        private static bool IsSameStorage(StorageConfiguration first, StorageConfiguration second)
        {
            // Owner ids must match exactly, while root paths ignore case.
            return first.StorageType == second.StorageType && first.SubType == second.SubType
                && string.Equals(first.OwnerId, second.OwnerId)
                && string.Equals(first.RootPath, second.RootPath, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Runs the action at once on the view's thread, otherwise posts it there.
        /// </summary>
        private void InvokeOnUserInterface(Action action)
        {
            // Inline when there is no context or this is the view's own; elsewhere queued with
            // Post and run later without being awaited.
            if (m_SynchronizationContext == null || m_SynchronizationContext == SynchronizationContext.Current)
            {
                action();
            }
            else
            {
                m_SynchronizationContext.Post(state => action(), null);
            }
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Change notifications also go through the view's context when one was given.
            InvokeOnUserInterface(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)));
        }

        private bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // Equal values raise nothing and return false, which lets the FilterIndex and
            // SelectedStorage setters skip their follow-up work.
            if (Equals(field, value))
            {
                return false;
            }

            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        #endregion
    }
}
