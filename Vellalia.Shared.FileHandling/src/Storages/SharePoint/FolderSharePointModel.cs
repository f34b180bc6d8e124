/*
 * Represents a SharePoint folder whose children are loaded only on request. ReadItemsAsync fetches
 * the child page through SharepointHelper. It wraps entries with a Folder facet as nested folder
 * models, whose Parent is this folder and which share the same client and image handler. Every
 * other entry becomes a file model with an icon picked by its name. Items stays empty until
 * ReadItemsAsync has run.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using Microsoft.Graph;

namespace Vellalia.Shared.FileHandling.Storages.SharePoint {
  internal class FolderSharePointModel : IFolderModel {
    private readonly ImageHandler? m_ImageHandler;
    private readonly List<IDirectoryItemModel> m_Items;
    private readonly GraphServiceClient m_Client;
    /// <summary>
    /// Set while a read is in progress, so overlapping calls do not fill the list twice.
    /// </summary>
    private bool m_ReadingItems;

    public FolderSharePointModel(GraphServiceClient client, DriveItem folderData, IFolderModel? parent, ImageHandler? imageHandler) {
      if (folderData is null) {
        throw new ArgumentNullException(nameof(folderData));
      }

      Name = folderData.Name;
      Size = folderData.Size;
      LastModified = folderData.LastModifiedDateTime?.DateTime.ToLocalTime();
      m_ImageHandler = imageHandler;
      Image = m_ImageHandler?.FolderImage;
      m_Items = new List<IDirectoryItemModel>();
      Parent = parent;
      m_Client = client;
      Path = SharepointHelper.GetFilePath(folderData);
      FolderData = folderData;

      m_ReadingItems = false;
    }

    public string Name { get; set; }
    public string? Path { get; }
    public Bitmap? Image { get; }
    public DateTime? LastModified { get; }
    public long? Size { get; }
    public IFolderModel? Parent { get; }

    public IReadOnlyList<IDirectoryItemModel> Items => m_Items;
    public DriveItem FolderData { get; }

    public async Task ReadItemsAsync(bool showHidden, bool showSystem) {
      // A second call during a read returns at once without waiting, so its caller may see Items
      // still being filled.
      if (m_ReadingItems) {
        return;
      }
      m_ReadingItems = true;
      try {
        // Clearing first makes each read replace the list rather than append to it. If the fetch
        // returns null, Items is left empty.
        m_Items.Clear();

        // The drive id comes from the folder's parent reference, so the lookup targets the drive
        // that holds this folder.
        var folderChildrenPage = await SharepointHelper.GetFolderChildrenAsync(m_Client, FolderData.Id, FolderData.ParentReference.DriveId);
        if (folderChildrenPage is null) {
          return;
        }

        foreach (var fileSystemInfo in folderChildrenPage) {
          if (fileSystemInfo.Folder is not null) {
            var directoryInfo = new FolderSharePointModel(m_Client, fileSystemInfo, this, m_ImageHandler);
            m_Items.Add(directoryInfo);
          }
          else {
            var fileName = fileSystemInfo.Name;
            m_Items.Add(new FileSharePointModel(m_Client, fileSystemInfo, m_ImageHandler?.GetFileImage(fileName, false)));
          }

        }
      }
      finally {
        // Reset in finally so a failed fetch still allows later reads.
        m_ReadingItems = false;
      }
    }

    /// <summary>
    /// Matches by name, ignoring case, and only against other folder models.
    /// </summary>
    public bool Equals(IDirectoryItemModel other) {
      return other is FolderSharePointModel folderSharePointModel && string.Equals(Name, folderSharePointModel.Name, StringComparison.InvariantCultureIgnoreCase);
    }
  }
}
