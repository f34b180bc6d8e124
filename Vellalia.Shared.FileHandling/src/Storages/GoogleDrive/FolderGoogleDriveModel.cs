/*
 * Models a Drive folder whose children are loaded on demand. The constructor builds the folder's
 * ID path and name path from its parent, and a null record stands for the root. ReadItemsAsync
 * fetches the listing for the ID path and replaces Items with file models and nested folder models
 * that point back to this folder. A child folder is not read until its own ReadItemsAsync is
 * called.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net.Http;
using System.Threading.Tasks;
using Vellalia.Shared.FileHandling.Exceptions;
using log4net;

namespace Vellalia.Shared.FileHandling.Storages.GoogleDrive
{
  internal class FolderGoogleDriveModel : IFolderModel, IImageAware
  {
    // add log4net ILog instance
    readonly Lazy<ILog> m_Log = new Lazy<ILog>(() => LogManager.GetLogger("FolderGoogleDriveModel"));

    readonly GoogleDriveService m_GoogleDriveService;
    readonly ImageHandler m_ImageHandler;
    readonly List<IDirectoryItemModel> m_Items;
    /// <summary>
    /// Set while a read is running; a second call arriving meanwhile returns at once, without
    /// reading or waiting.
    /// </summary>
    bool m_ReadingItems;

    public FolderGoogleDriveModel(GoogleDriveService googleDriveService, Google.Apis.Drive.v3.Data.File folderData, IFolderModel parent, ImageHandler imageHandler)
    {
      m_GoogleDriveService = googleDriveService;
      m_ImageHandler = imageHandler;

      // image precaching
      Image = m_ImageHandler.FolderImage;

      // prevent timezone deviations 
      LastModified = folderData?.ModifiedTime?.ToLocalTime();

      // IFolderModel parents are initialized after its children (to grant children an initialized backlink to parents)
      Parent = parent;

      m_Items = new List<IDirectoryItemModel>();

      // The root gets empty paths and keeps a null Name.
      if (folderData == null) // Get() issue for root folder
      {
        Path = string.Empty;
        PathName = string.Empty;
        PathId = string.Empty;
        return;
      }

      Name = folderData.Name;

      // Paths chain from the root's empty string: under the root, folder ID "a" and then ID "b"
      // give Path "/a/b", and PathName builds the same chain from names. The parent must be a
      // FolderGoogleDriveModel here or the cast throws.
      PathName = ((FolderGoogleDriveModel)parent).PathName + "/" + folderData.Name;
      Path = parent.Path + "/" + folderData.Id;
      PathId = folderData.Id;
    }

    public IFolderModel Parent { get; }

    public IReadOnlyList<IDirectoryItemModel> Items => m_Items;

    public string Name { get; set; }

    public string Path { get; }

    public string PathId { get; }

    public string PathName { get; }

    public DateTime? LastModified { get; }

    public long? Size => null;

    public Bitmap Image { get; }

    public async Task ReadItemsAsync(bool showHidden, bool showSystem)
    {
      if (m_ReadingItems)
        return;

      try
      {
        m_ReadingItems = true;

        Google.Apis.Drive.v3.Data.FileList list = null;

        // HTTP failures pass through unchanged; any other failure is logged and wrapped in a
        // GenericStorageException.
        try
        {
          list = await m_GoogleDriveService.GetFileListAsync(Path);
        }
        catch (HttpRequestException)
        {
          // pass, handled above
          throw;
        }
        catch (Exception ex)
        {
          m_Log.Value.Error($"Failed to get the folder content: {ex.Message.Trim()}");
          throw new GenericStorageException(StorageType.GoogleDrive, ex.Message, ex);
        }

        // Clearing only after the fetch succeeded leaves the previous items in place when it
        // fails.
        m_Items.Clear();

        if (list.Files.Count != 0)
        {
          foreach (Google.Apis.Drive.v3.Data.File file in list.Files)
          {
            // This MIME type marks folders; every other entry becomes a file, with its icon looked
            // up by name.
            if (file.MimeType == "application/vnd.google-apps.folder")
              m_Items.Add(new FolderGoogleDriveModel(m_GoogleDriveService, file, this, m_ImageHandler));
            else
            {
              string itemName = file.Name;
              m_Items.Add(new FileGoogleDriveModel(file, m_ImageHandler?.GetFileImage(itemName, false)));
            }
          }
        }
      }
      finally
      {
        m_ReadingItems = false;
      }
    }

    #region Overrides

    public bool Equals(IDirectoryItemModel other)
    {
      return other is FolderGoogleDriveModel model && string.Equals(Name, model.Name, StringComparison.InvariantCultureIgnoreCase);
    }

    #endregion Overrides
  }
}
