/*
 * Wraps a Graph DriveItem as a file entry. It copies the item's name, path, size and modified time
 * once, at construction, and keeps the client and raw item for later calls. Two entries are equal
 * when both are files with the same name, ignoring case.
 */
#nullable enable
using System;
using System.Drawing;
using Microsoft.Graph;

namespace Vellalia.Shared.FileHandling.Storages.SharePoint {
  internal class FileSharePointModel : IFileModel {

    public FileSharePointModel(GraphServiceClient client, DriveItem fileData, Bitmap? image) {
      Name = fileData.Name;
      Path = SharepointHelper.GetFilePath(fileData);
      Image = image;
      // LastModified stays null when the item carries no timestamp.
      if (fileData.LastModifiedDateTime.HasValue) {
        LastModified = fileData.LastModifiedDateTime.Value.DateTime.ToLocalTime();
      }
      Size = fileData.Size;
      FileData = fileData;
      Client = client;
    }

    public GraphServiceClient Client { get; set; }

    public string Name { get; set; }
    public string? Path { get; set; }
    public Bitmap? Image { get; set; }
    public DateTime? LastModified { get; set; }
    public long? Size { get; set; }

    public DriveItem FileData { get; }

    /// <summary>
    /// A folder model with the same name is never equal to a file model.
    /// </summary>
    public bool Equals(IDirectoryItemModel other) {
      return other is FileSharePointModel fileSharepointModel && string.Equals(Name, fileSharepointModel.Name, StringComparison.InvariantCultureIgnoreCase);
    }
  }
}
