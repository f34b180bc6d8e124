using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Vellalia.Shared.FileHandling.Storages.LocalDrive
{
  /// <summary>
  /// Folder on a local or network drive; its items are read from disk on ReadItemsAsync.
  /// </summary>
  internal class FolderLocalModel : DirectoryItemLocalModel, IFolderModel
  {
    private readonly ImageHandler m_ImageHandler;
    private readonly List<IDirectoryItemModel> m_Items = new List<IDirectoryItemModel>();

    public FolderLocalModel(string name, string path, ImageHandler imageHandler, DateTime lastModified, IFolderModel parent,
      bool hidden, bool system)
      : base(name, path, imageHandler.GetFolderImage(hidden, system), lastModified, null)
    {
      m_ImageHandler = imageHandler;
      Parent = parent;
    }

    public IFolderModel Parent { get; }

    public IReadOnlyList<IDirectoryItemModel> Items => m_Items;

    /// <summary>
    /// Folders first, then files, each in the order the file system lists them.
    /// </summary>
    public async Task ReadItemsAsync(bool showHidden, bool showSystem)
    {
      await Task.CompletedTask;   // to supress warning of missing await for an async call

      var items = new List<IDirectoryItemModel>();
      foreach (DirectoryInfo directory in LocalHelper.GetDirectories(Path, showHidden, showSystem))
      {
        items.Add(new FolderLocalModel(directory.Name, directory.FullName, m_ImageHandler, directory.LastWriteTime, this,
          directory.Attributes.HasFlag(FileAttributes.Hidden), directory.Attributes.HasFlag(FileAttributes.System)));
      }

      foreach (FileInfo file in LocalHelper.GetFiles(Path, showHidden))
      {
        items.Add(new FileLocalModel(file, m_ImageHandler.GetFileImage(file.Name, file.Attributes.HasFlag(FileAttributes.Hidden))));
      }

      m_Items.Clear();
      m_Items.AddRange(items);
    }

    /// <summary>
    /// Folders are equal by path, ignoring case.
    /// </summary>
    public override bool Equals(IDirectoryItemModel other)
    {
      return other is FolderLocalModel model && string.Equals(Path, model.Path, StringComparison.InvariantCultureIgnoreCase);
    }
  }
}
