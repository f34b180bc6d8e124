/*
 * Builds a local file entry from a FileInfo: its name, full path, last write time and length in
 * bytes, plus the image the caller supplies.
 */
using System;
using System.Drawing;
using System.IO;

namespace Vellalia.Shared.FileHandling.Storages.LocalDrive
{
  /// <summary>
  /// File entry of a local folder listing.
  /// </summary>
  internal class FileLocalModel : DirectoryItemLocalModel, IFileModel
  {
    public FileLocalModel(FileInfo fileInfo, Bitmap image)
      : base(fileInfo.Name, fileInfo.FullName, image, fileInfo.LastWriteTime, fileInfo.Length)
    {
    }

    public override bool Equals(IDirectoryItemModel other)
    {
      // Only another file entry with the same full path, ignoring case, is equal, so a folder at
      // that path is not.
      return other is FileLocalModel model && string.Equals(Path, model.Path, StringComparison.InvariantCultureIgnoreCase);
    }
  }
}
