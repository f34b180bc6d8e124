/*
 * Wraps one Drive file record as a directory item, copying its name, its ID as the path, its
 * modification time and size, and keeping the record itself in FileData.
 */
using System;
using System.Drawing;
using Google.Apis.Drive.v3.Data;

namespace Vellalia.Shared.FileHandling.Storages.GoogleDrive
{
  internal class FileGoogleDriveModel : IFileModel, IDirectoryItemModel, IImageAware
  {
    public FileGoogleDriveModel(File fileData, Bitmap image)
    {
      Name = fileData.Name;
      Path = fileData.Id;
      Image = image;
      LastModified = fileData.ModifiedTime.Value;
      Size = fileData.Size;
      FileData = fileData;
    }

    public string Name { get; }

    public string Path { get; }

    public Bitmap Image { get; }

    public DateTime? LastModified { get; }

    public long? Size { get; }

    public File FileData { get; }

    public bool Equals(IDirectoryItemModel other)
    {
      // Equality compares names only, exactly and case-sensitively, and never matches a folder
      // model.
      return other is FileGoogleDriveModel model && string.Equals(Name, model.Name);
    }
  }
}
