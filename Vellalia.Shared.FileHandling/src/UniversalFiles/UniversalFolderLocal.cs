/*
 * Wraps a local file system directory as an IUniversalFolder. It is built from an identifier
 * string or a FileSystemInfo. Listing goes through LocalHelper synchronously, with async
 * signatures to match the interface. CreateNewSubFolder reuses a same-named folder or creates one
 * on disk. Synchronization only checks that the directory exists at FullPath.
 */
using Vellalia.Shared.FileHandling.Exceptions;
using Vellalia.Shared.FileHandling.Helper;
using Vellalia.Shared.FileHandling.Storages.LocalDrive;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Vellalia.Shared.FileHandling.UniversalFiles
{
    internal sealed class UniversalFolderLocal : UniversalItemLocal, IUniversalFolder
    {
        /// <summary>
        /// Set once in the constructor from FullPath, and empty when FullPath is empty.
        /// </summary>
        public string FolderNameWithoutPath { get; }

        public UniversalFolderLocal(string fileIdentifier, UniversalFolderLocal parentFolder = null) : base(fileIdentifier, parentFolder) 
        {
            FolderNameWithoutPath = !string.IsNullOrEmpty(FullPath) ? Path.GetFileName(FullPath) : string.Empty;
        }

        internal UniversalFolderLocal(FileSystemInfo folderInfo, UniversalFolderLocal parentFolder = null) : base (folderInfo, parentFolder)
        {
            FolderNameWithoutPath = !string.IsNullOrEmpty(FullPath) ? Path.GetFileName(FullPath) : string.Empty;
        }

        public async Task<IEnumerable<IUniversalFile>> GetFilesAsync()
        {
            // The await only lets the method be async; all the work after it runs synchronously.
            await Task.CompletedTask;

            UniversalItemLocalHelper.ParseIdentifier(GetIdentifier(), out var path, out _);
            // Select is lazy, so each enumeration of the result builds new UniversalFileLocal
            // wrappers.
            return LocalHelper.GetFiles(path).Select(fileInfo => new UniversalFileLocal(fileInfo, this));
        }

        public IEnumerable<IUniversalFile> GetFiles()
        {
            return Task.Run(GetFilesAsync).GetAwaiter().GetResult();
        }

        public async Task<IEnumerable<IUniversalFolder>> GetSubfoldersAsync()
        {
            await Task.CompletedTask;

            UniversalItemLocalHelper.ParseIdentifier(GetIdentifier(), out var path, out _);
            // This is lazy like GetFilesAsync; each subfolder gets this folder as parent.
            return LocalHelper.GetDirectories(path).Select(folderInfo => new UniversalFolderLocal(folderInfo, this));
        }

        public IEnumerable<IUniversalFolder> GetSubfolders()
        {
            return Task.Run(GetSubfoldersAsync).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Names are compared ignoring case. A same-named file throws, and a same-named folder is
        /// returned instead of creating a new one.
        /// </summary>
        internal IUniversalFolder CreateNewSubFolder(string newFolderName)
        {
            UniversalFileLocal existingFile = GetFiles().Where(file => file.FileNameWithoutPath.ToLower() == newFolderName.ToLower()).FirstOrDefault() as UniversalFileLocal;
            if (existingFile != null)
            {
                throw new InvalidFileNameException(existingFile.FullPath, $"Cannot create folder '{newFolderName}' because a file with the same name already exists.");
            }

            if (GetSubfolders().Where(folder => folder.FolderNameWithoutPath.ToLower() == newFolderName.ToLower()).FirstOrDefault() is UniversalFolderLocal existingFolder)
            {
                return existingFolder;
            }

            // The directory is created under FullPath, and the new folder is wrapped through the
            // string constructor using its full name.
            return new UniversalFolderLocal(Directory.CreateDirectory(Path.Combine(FullPath, newFolderName)).FullName, this);
        }

        /// <summary>
        /// Only the path is checked, with no ID fallback, so the result is either FoundByPath or
        /// NotFound.
        /// </summary>
        internal override UniversalItemSearchResult SynchronizeWithStorage()
        {
            if (!Directory.Exists(FullPath))
            {
                return UniversalItemSearchResult.NotFound;
            }

            return UniversalItemSearchResult.FoundByPath;
        }

        #region Equality members

        public override bool Equals(object obj)
        {
            if (obj is not UniversalFolderLocal other)
            {
                return false;
            }

            return Equals(other);
        }

        private bool Equals(UniversalFolderLocal other)
        {
            // Paths and owners are compared ignoring case, and a null owner counts as an empty
            // string.
            bool same = string.Equals(FullPath, other.FullPath, System.StringComparison.InvariantCultureIgnoreCase);
            bool sameOwner = string.Equals(OwnerAccountName ?? string.Empty, other.OwnerAccountName ?? string.Empty, System.StringComparison.InvariantCultureIgnoreCase);
            return same && sameOwner;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Lowercasing keeps the hash consistent with the ignore-case Equals, so "C:\Data"
                // and "c:\data" with the same owner hash alike.
                return ((FullPath != null ? FullPath.ToLowerInvariant().GetHashCode() : 0) * 397) ^
                       (OwnerAccountName != null ? OwnerAccountName.ToLowerInvariant().GetHashCode() : 0);
            }
        }

        #endregion
    }
}
