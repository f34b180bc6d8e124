/*
 * Holds a local folder or file entry's name, path, image, modification time and size as read-only
 * values set once by the constructor. Derived entries define equality.
 */
using System;
using System.Drawing;

namespace Vellalia.Shared.FileHandling.Storages.LocalDrive
{
  /// <summary>
  /// Common part of the local folder and file entries.
  /// </summary>
  internal abstract class DirectoryItemLocalModel : IDirectoryItemModel
  {
    protected DirectoryItemLocalModel(string name, string path, Bitmap image, DateTime? lastModified, long? size)
    {
      Name = name;
      Path = path;
      Image = image;
      LastModified = lastModified;
      Size = size;
    }

    public string Name { get; }

    public string Path { get; }

    public Bitmap Image { get; }

    public DateTime? LastModified { get; }

    /// <summary>
    /// Null for folders, which pass no length.
    /// </summary>
    public long? Size { get; }

    public abstract bool Equals(IDirectoryItemModel other);
  }
}
