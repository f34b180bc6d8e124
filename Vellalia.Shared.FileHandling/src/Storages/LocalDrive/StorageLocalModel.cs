using System.Threading.Tasks;
using System;
using System.IO;
using System.Collections.Generic;
using Vellalia.Shared.FileHandling.UniversalFiles;
using Vellalia.Shared.FileHandling.Properties;
using Vellalia.Shared.FileHandling.Helper;
using System.Threading;
using Vellalia.Shared.FileHandling.Exceptions;

namespace Vellalia.Shared.FileHandling.Storages.LocalDrive
{
  internal class StorageLocalModel : StorageModelBase
  {
    // ---------------
    // INITIAL METHODS
    // ---------------

    public StorageLocalModel(StorageConfiguration storageConfiguration, ImageHandler imageHandler)
    : base(storageConfiguration, imageHandler)
    { /*no base methods*/ }

    protected override async Task TrySetInitialDirectoriesInternal()
    {
      // check argument
      if (!IsActive)
        return;

      // set root
      DirectoryInfo rootInfo = new DirectoryInfo(RootPath);

      // Path.GetFileName gives an empty name for a drive root such as "C:\".
      RootFolder = new FolderLocalModel(Path.GetFileName(RootPath), RootPath, ImageHandler, Directory.GetLastWriteTime(RootPath), null,
        rootInfo.Attributes.HasFlag(FileAttributes.Hidden), rootInfo.Attributes.HasFlag(FileAttributes.System));

      if (CurrentFolder == null)
      {
        // If the saved initial path cannot be resolved, the storage falls back to its root.
        await SetCurrentFolderByPath(InitialPath);
        if (CurrentFolder == null)
          await NavigateToRootFolder();
      }
    }

    protected override async Task UpdateDisplayProperties()
    {
      await Task.CompletedTask;   // to supress warning of missing await for an async call

      if (!string.IsNullOrEmpty(Name))
        StorageName = Name;
      else
      {
        string folderName = Path.GetFileName(RootPath);
        // A drive root has no folder name, so the full root path becomes the display name.
        StorageName = string.IsNullOrEmpty(folderName) ? RootPath : folderName;
      }

      DisplaySubTitle = string.Format(Resources.DisplaySubTitleLocalStorageRootPath, RootPath);

      if (!IsActive)
      {
        StorageIcon = ImageHelper.MakeGrayScale(Resources.Icon_Local);
        DisplayTitle = string.Format(Resources.DisplayTitleLocalStorageNotExisting, StorageName);
      }
      else
      {
        StorageIcon = Resources.Icon_Local;
        DisplayTitle = StorageName;
      }
    }

    public override async Task<IFolderModel> SetCurrentFolderByPath(string path)
    {
      // test for identifier and correct path if identifier is given
      if (UniversalItemLocalHelper.ParseIdentifier(path, out string itemPath, out _))
        path = itemPath;
      
      await Task.CompletedTask;     // to supress warning of missing await for an async call

      // check argument and cancel if invalid
      if (string.IsNullOrEmpty(path))
        return null;

      // if actual path is correlating to an existing file, use it container
      if (File.Exists(path))
        path = Path.GetDirectoryName(path);

      // check all necessary folders to model folder structure in FOLDER model
      Stack<string> pathStack = new Stack<string>();
      // Collects each ancestor up to the root, deepest first. A path outside the root climbs to an
      // empty string, and then every ancestor up to the drive is stacked.
      while ((string.Compare(RootPath, path, StringComparison.InvariantCultureIgnoreCase) != 0)
       && !string.IsNullOrEmpty(path))
      {
        pathStack.Push(path);
        path = Path.GetDirectoryName(path);
      }

      // Popping from the stack builds the chain from the top down, so each new folder gets the
      // folder above it as its parent.
      FolderLocalModel folderParent = (FolderLocalModel)RootFolder;
      while (pathStack.Count > 0)
      {
        path = pathStack.Pop();
        DirectoryInfo directoryInfo = new DirectoryInfo(path);
        if (!directoryInfo.Exists)
          return null;
        FolderLocalModel folder = new FolderLocalModel(Path.GetFileName(path), path, ImageHandler, Directory.GetLastWriteTime(path), folderParent,
            directoryInfo.Attributes.HasFlag(FileAttributes.Hidden), directoryInfo.Attributes.HasFlag(FileAttributes.System));

        folderParent = folder;
      }

      // _API_: set current folder
      await SetCurrentFolderAsync(folderParent);

      return folderParent;
    }

    public override StorageType StorageType => StorageType.Local;

    public override async Task ReactivateWithAccountAsync(object account, CancellationToken activationsCancellationToken)
    {
      // cancel if the activation should be canceled
      activationsCancellationToken.ThrowIfCancellationRequested();
      
      // set inactive as long as the storage is not reactivated
      await UpdateIsActive(false);

      // reestablish initial directories
      await TrySetInitialDirectories();
    }

    public override async Task UpdateIsActive(bool silent = false)
    {
      // The storage counts as active only if the root can be listed; any exception marks it
      // inactive.
      try
      {
        // get root path directories
        IsActive = new DirectoryInfo(RootPath).GetDirectories() != null;
      }
      catch (Exception)
      {
        IsActive = false;

        // When silent is set the error is swallowed. The display is refreshed in both cases.
        if (!silent)
          throw;
      }
      finally
      {
        await UpdateDisplayProperties();
      }
    }
  }
}
