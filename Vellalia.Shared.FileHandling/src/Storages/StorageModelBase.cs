/*
 * Keeps the state shared by storage models: values copied from the configuration, the root and
 * current folder, and display properties that raise PropertyChanged only when their value changes.
 * Navigation goes through SetCurrentFolderAsync, which reads a folder's items before making it
 * current. Setting CurrentFolder also announces NavigateToParentAllowed, FullPathItems and
 * DisplayFolderPath, which are computed from it. TrySetInitialDirectories keeps its running task
 * so callers can await it. Derived models supply the storage type, folder lookup by path,
 * activation and initial folders.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace Vellalia.Shared.FileHandling.Storages
{
    /// <summary>
    /// Common state of a storage model: the configuration it was built from, the folder tree from
    /// RootFolder down to CurrentFolder and the display properties. Derived models build the
    /// folders and decide whether the storage is active.
    /// </summary>
    internal abstract class StorageModelBase : IStorageModel
    {
        private bool m_IsActive;
        private IFolderModel m_CurrentFolder;
        private Image m_StorageIcon;
        private string m_DisplaySubTitle;
        private string m_DisplayTitle;
        private string m_StorageName;

        /// <summary>
        /// The configuration values are read once here, so later changes to the configuration
        /// object are not seen by this model.
        /// </summary>
        protected StorageModelBase(StorageConfiguration storageConfiguration, ImageHandler imageHandler)
        {
            ImageHandler = imageHandler;
            OwnerId = storageConfiguration.OwnerId;
            OwnerAccountName = storageConfiguration.OwnerAccountName;
            RootPath = storageConfiguration.RootPath;
            InitialPath = storageConfiguration.InitialPath;
            Name = storageConfiguration.Name;
            SubType = storageConfiguration.SubType;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected ImageHandler ImageHandler { get; }

        /// <summary>
        /// The last run of TrySetInitialDirectories; navigation waits for it.
        /// </summary>
        public Task SetInitialDirectoriesTask { get; private set; } = Task.CompletedTask;

        public bool IsActive
        {
            get => m_IsActive;
            protected set => SetField(ref m_IsActive, value);
        }

        public IFolderModel RootFolder { get; protected set; }

        public IFolderModel CurrentFolder
        {
            get => m_CurrentFolder;
            // Private, so only SetCurrentFolderAsync sets it. The three computed properties are
            // announced only when SetField finds the new folder different from the old one.
            private set
            {
                if (SetField(ref m_CurrentFolder, value))
                {
                    OnPropertyChanged(nameof(NavigateToParentAllowed));
                    OnPropertyChanged(nameof(FullPathItems));
                    OnPropertyChanged(nameof(DisplayFolderPath));
                }
            }
        }

        public Image StorageIcon
        {
            get => m_StorageIcon;
            protected set => SetField(ref m_StorageIcon, value);
        }

        public string DisplaySubTitle
        {
            get => m_DisplaySubTitle;
            protected set => SetField(ref m_DisplaySubTitle, value);
        }

        public string DisplayTitle
        {
            get => m_DisplayTitle;
            protected set => SetField(ref m_DisplayTitle, value);
        }

        public string StorageName
        {
            get => m_StorageName;
            protected set => SetField(ref m_StorageName, value);
        }

        /// <summary>
        /// False when there is no current folder or the current folder has no parent.
        /// </summary>
        public bool NavigateToParentAllowed => CurrentFolder?.Parent != null;

        /// <summary>
        /// The folder names from the storage down to the current folder, the root shown by the
        /// storage name.
        /// </summary>
        public ReadOnlyCollection<string> FullPathItems
        {
            // Walks up the Parent chain and inserts each name at the front, so the chain root,
            // Docs, Reports gives StorageName, "Docs", "Reports". The topmost folder shows
            // StorageName rather than its own name, and the list is empty when there is no current
            // folder.
            get
            {
                var items = new List<string>();
                for (var folder = CurrentFolder; folder != null; folder = folder.Parent)
                {
                    items.Insert(0, folder.Parent == null ? StorageName : folder.Name);
                }

                return items.AsReadOnly();
            }
        }

        /// <summary>
        /// Joins those items with the display separator, giving an empty string when there is no
        /// current folder.
        /// </summary>
        public string DisplayFolderPath => string.Join(Constants.DisplayFolderPathSeparator, FullPathItems);

        public string OwnerId { get; }

        public string OwnerAccountName { get; }

        public string Name { get; }

        public string RootPath { get; }

        public string InitialPath { get; }

        public abstract StorageType StorageType { get; }

        public StorageSubType SubType { get; }

        public abstract Task<IFolderModel> SetCurrentFolderByPath(string pathIdentifier);

        /// <summary>
        /// Does nothing while RootFolder is still null, because SetCurrentFolderAsync ignores null.
        /// </summary>
        public async Task NavigateToRootFolder()
        {
            await SetCurrentFolderAsync(RootFolder);
        }

        /// <summary>
        /// Does nothing when there is no current folder or it has no parent.
        /// </summary>
        public async Task NavigateToParentFolder()
        {
            if (NavigateToParentAllowed)
            {
                await SetCurrentFolderAsync(CurrentFolder.Parent);
            }
        }

        public async Task NavigateToSubFolder(IFolderModel folder)
        {
            await SetCurrentFolderAsync(folder);
        }

        public async Task TrySetInitialDirectories()
        {
            // The task is stored before it is awaited, so other callers can see the run in
            // progress through SetInitialDirectoriesTask.
            SetInitialDirectoriesTask = TrySetInitialDirectoriesInternal();
            await SetInitialDirectoriesTask;
        }

        public async Task RefreshCurrentFolder()
        {
            // Rereads without hidden or system items, like every navigation here. It raises
            // CurrentFolder although the reference is unchanged, so listeners reload the items.
            if (CurrentFolder != null)
            {
                await CurrentFolder.ReadItemsAsync(false, false);
                OnPropertyChanged(nameof(CurrentFolder));
            }
        }

        public abstract Task ReactivateWithAccountAsync(object acc, CancellationToken activationsCancellationToken);

        public abstract Task UpdateIsActive(bool silent = false);

        protected abstract Task TrySetInitialDirectoriesInternal();

        protected abstract Task UpdateDisplayProperties();

        /// <summary>
        /// Reads the folder's items first, so a folder that cannot be read does not become
        /// current. A null folder changes nothing.
        /// </summary>
        protected async Task SetCurrentFolderAsync(IFolderModel folder)
        {
            if (folder == null)
            {
                return;
            }

            // If reading throws, the exception propagates and CurrentFolder keeps its old value.
            await folder.ReadItemsAsync(false, false);
            CurrentFolder = folder;
            // Raised also when the same folder was read again.
            OnPropertyChanged(nameof(CurrentFolder));
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns whether the value changed. object.Equals handles nulls and otherwise calls the
        /// value's own Equals(object), so a value equal to the stored one is not stored and raises
        /// nothing.
        /// </summary>
        private bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (Equals(field, value))
            {
                return false;
            }

            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
