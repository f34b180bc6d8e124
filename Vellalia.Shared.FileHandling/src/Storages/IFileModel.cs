namespace Vellalia.Shared.FileHandling.Storages {
    /// <summary>
    /// A file entry of a folder listing, as opposed to IFolderModel.
    /// </summary>
    public interface IFileModel : IDirectoryItemModel {
    }
}
