using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;

namespace Vellalia.Shared.FileHandling.Storages {

    /// <summary>
    /// Equality is declared over object, so a model can be compared against any value.
    /// </summary>
    public interface IStorageModel : INotifyPropertyChanged, IEquatable<object> {

        bool IsActive { get; }

        IFolderModel RootFolder { get; }

        IFolderModel CurrentFolder { get; }

        /// <summary>
        /// Returns the folder that was reached, so callers need not read CurrentFolder again.
        /// </summary>
        Task<IFolderModel> SetCurrentFolderByPath(string pathIdentifier);

        Task NavigateToRootFolder();

        /// <summary>
        /// Navigates to the parent folder of the <see cref="CurrentFolder"/>. If the <see cref="CurrentFolder"/>
        /// is the <see cref="RootFolder"/> no action will be executed.
        /// </summary>
        Task NavigateToParentFolder();

        Task NavigateToSubFolder(IFolderModel folder);

        Image StorageIcon { get; }
        /// <summary>
        /// Returns the Display-Subtitle for the Storage browser. for this storage-Model
        /// </summary>
        string DisplaySubTitle { get; }

        /// <summary>
        /// Returns the Display-Title for the Storage browser. for this storage-Model
        /// </summary>
        string DisplayTitle { get; }

        /// <summary>
        /// Returns the Storage-Name for this storage-model
        /// </summary>
        string StorageName { get; }

        /// <summary>
        /// Controlls if the Back-Button of the overview is enabled
        /// </summary>
        bool NavigateToParentAllowed { get; }

        /// <summary>
        /// Returns a Displayable Path which can be used to navigate in the UI
        /// </summary>
        string DisplayFolderPath { get; }

        /// <summary>
        /// This is a read-only view, so callers cannot change the model through this list.
        /// </summary>
        ReadOnlyCollection<string> FullPathItems { get; }

        Task TrySetInitialDirectories();

        Task RefreshCurrentFolder();
        
        /// <summary>
        /// Returns the OwnerId of our IStorageController implementation
        /// </summary>
        string OwnerId { get; }

        string OwnerAccountName { get; }

        string Name { get; }

        string RootPath { get; }

        string InitialPath { get; }

        StorageType StorageType { get; }

        /// <summary>
        /// SubType tells SharePoint from OneDrive, which share StorageType.SharePointOneDrive.
        /// </summary>
        StorageSubType SubType { get; }

        /// <summary>
        /// acc is typed as object, so one signature fits the account type of every storage.
        /// </summary>
        Task ReactivateWithAccountAsync(object acc, System.Threading.CancellationToken activationsCancellationToken);

        /// <summary>
        /// silent defaults to false, so a plain call takes the non-silent path.
        /// </summary>
        Task UpdateIsActive(bool silent = false);
    }
}
