/*
 * Shared base of local file-system items: an item keeps only its full path, which is also its
 * identifier, plus an optional parent folder. The async members finish synchronously. Exists
 * relies on the subclass's SynchronizeWithStorage. AsFile, AsFolder and GetDirectoryAsync return
 * this item or the known parent when they can, and otherwise build a new local item from the path.
 */
using System.IO;
using System.Threading.Tasks;

namespace Vellalia.Shared.FileHandling.UniversalFiles
{
    /// <summary>
    /// Common base of local files and folders; the identifier is the path itself.
    /// </summary>
    internal abstract class UniversalItemLocal : IUniversalItemInternal
    {
        /// <summary>
        /// May be null; GetDirectoryAsync then builds the parent from the path.
        /// </summary>
        private readonly UniversalFolderLocal m_ParentFolder;

        protected UniversalItemLocal(string fileIdentifier, UniversalFolderLocal parentFolder)
        {
            // The parse result is not checked, so an identifier that fails to parse leaves
            // FullPath empty; a root part after '|' is dropped.
            UniversalItemLocalHelper.ParseIdentifier(fileIdentifier, out string fullPath, out _);
            FullPath = fullPath;
            m_ParentFolder = parentFolder;
        }

        protected UniversalItemLocal(FileSystemInfo fileSystemInfo, UniversalFolderLocal parentFolder)
        {
            FullPath = fileSystemInfo.FullName;
            m_ParentFolder = parentFolder;
        }

        public StorageType StorageType => StorageType.Local;

        public string OwnerAccountName => string.Empty;

        public string FullPath { get; }

        /// <summary>
        /// The identifier carries no root part, so parsing it again gives the same path and an
        /// empty root.
        /// </summary>
        public string GetIdentifier()
        {
            return FullPath;
        }

        internal abstract UniversalItemSearchResult SynchronizeWithStorage();

        public async Task<IUniversalFile> AsFile()
        {
            await Task.CompletedTask;
            // Asking a folder for a file, or a file for a folder, builds a new item of the other
            // kind at the same path.
            return this as IUniversalFile ?? new UniversalFileLocal(FullPath);
        }

        public async Task<IUniversalFolder> AsFolder()
        {
            await Task.CompletedTask;
            return this as IUniversalFolder ?? new UniversalFolderLocal(FullPath);
        }

        public async Task<bool> Exists()
        {
            await Task.CompletedTask;
            // Any result other than NotFound counts as existing.
            return SynchronizeWithStorage() != UniversalItemSearchResult.NotFound;
        }

        public async Task<IUniversalFolder> GetDirectoryAsync()
        {
            await Task.CompletedTask;
            // Without a known parent, the folder is taken from the path, e.g. C:\data\a.txt gives
            // C:\data.
            return m_ParentFolder ?? new UniversalFolderLocal(Path.GetDirectoryName(FullPath));
        }
    }
}
