/*
 * Wraps a Dropbox folder as an IUniversalFolder. The factories run the base InitializeAsync and
 * then derive FolderNameWithoutPath from FullPath. The listing methods first sync metadata if
 * FileDetails is still null, then list the folder through DropboxClient and wrap each entry with
 * this folder as its parent. SynchronizeWithStorageAsync looks the folder up by path, optionally
 * falls back to its ID, and hands the metadata to UpdateFolderInfo, which rewrites the shared item
 * fields. Two instances are equal when FullPath and owner match, ignoring case.
 */
using Dropbox.Api;
using Dropbox.Api.Files;
using Vellalia.Shared.FileHandling.Exceptions;
using Vellalia.Shared.FileHandling.Helper;
using Vellalia.Shared.FileHandling.Storages.Dropbox;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Vellalia.Shared.FileHandling.UniversalFiles
{
    internal sealed class UniversalFolderDropbox : UniversalItemDropbox, IUniversalFolder
    {
        /// <summary>
        /// Last segment of FullPath, or empty when FullPath is empty; set by the factories and by
        /// UpdateFolderInfo.
        /// </summary>
        public string FolderNameWithoutPath { get; private set; } = string.Empty;

        /// <summary>
        /// Private so that instances come only from CreateAsync, which always runs InitializeAsync
        /// before returning.
        /// </summary>
        private UniversalFolderDropbox(UniversalFolderDropbox parentFolder = null) : base(parentFolder)
        {
        }

        /// <summary>
        /// The helper splits the identifier into three parts; the first is discarded and only the
        /// path and ID are passed on.
        /// </summary>
        public static async Task<UniversalFolderDropbox> CreateAsync(string accessToken, string fileIdentifier)
        {
            UniversalItemDropboxHelper.ParseIdentifier(fileIdentifier, out _, out var path, out var fileId);
            return await CreateAsync(accessToken, path, fileId);
        }

        public static async Task<UniversalFolderDropbox> CreateAsync(string accessToken, string filePath, string fileId)
        {
            UniversalFolderDropbox ret = new UniversalFolderDropbox();
            await ret.InitializeAsync(accessToken, filePath, fileId);

            // For example, a FullPath of "/docs/reports" gives "reports", while an empty FullPath
            // gives an empty name.
            ret.FolderNameWithoutPath = !string.IsNullOrEmpty(ret.FullPath) ? Path.GetFileName(ret.FullPath) : string.Empty;

            return ret;
        }

        /// <summary>
        /// The ID comes from whichever of AsFile or AsFolder is non-null. UpdateFolderInfo then
        /// overwrites the fields from the same metadata, and throws if the entry is deleted.
        /// </summary>
        public static async Task<UniversalFolderDropbox> CreateAsync(string accessToken, Metadata metadata, UniversalFolderDropbox parentFolder = null)
        {
            UniversalFolderDropbox ret = new UniversalFolderDropbox(parentFolder);
            await ret.InitializeAsync(accessToken, metadata.PathLower, metadata.AsFile?.Id ?? metadata.AsFolder?.Id);
            ret.UpdateFolderInfo(metadata);

            return ret;
        }

        public async Task<IEnumerable<IUniversalFile>> GetFilesAsync()
        {
            // On first use, metadata is loaded with the ID fallback enabled, so a folder no longer
            // at its path can still be found by ID.
            if (FileDetails == null)
            {
                await SynchronizeWithStorageAsync(true);
            }

            // The path to list is parsed again from GetIdentifier rather than read from a field.
            UniversalItemDropboxHelper.ParseIdentifier(GetIdentifier(), out _, out var path, out _);
            ListFolderResult fileList = await DropboxClient.Files.ListFolderAsync(path);

            // Only file entries are kept. One CreateAsync runs per entry, and Task.WhenAll awaits
            // them all at once, keeping the order of the listing.
            return await Task.WhenAll(fileList.Entries.Where(metadata => metadata.IsFile).Select(async metadata => await UniversalFileDropbox.CreateAsync(AccessToken, metadata, this)));
        }

        public IEnumerable<IUniversalFile> GetFiles()
        {
            // Task.Run moves the async work to the thread pool, so blocking on it does not wait on
            // the caller's synchronization context.
            return Task.Run(GetFilesAsync).GetAwaiter().GetResult();
        }

        public async Task<IEnumerable<IUniversalFolder>> GetSubfoldersAsync()
        {
            if (FileDetails == null)
            {
                await SynchronizeWithStorageAsync(true);
            }

            UniversalItemDropboxHelper.ParseIdentifier(GetIdentifier(), out _, out var path, out _);
            ListFolderResult fileList = await DropboxClient.Files.ListFolderAsync(path);

            // This is the same listing as GetFilesAsync, filtered to folders; each child is built
            // through the metadata overload with this folder as parent.
            return await Task.WhenAll(fileList.Entries.Where(metadata => metadata.IsFolder).Select(async metadata => await CreateAsync(AccessToken, metadata, this)));
        }

        public IEnumerable<IUniversalFolder> GetSubfolders()
        {
            return Task.Run(GetSubfoldersAsync).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Names are compared ignoring case. A file with the name throws, and an existing folder is
        /// returned as is: asking for "Reports" when "reports" exists returns that folder. Both
        /// checks list the folder through the blocking wrappers.
        /// </summary>
        internal async Task<IUniversalFolder> CreateNewSubFolderAsync(string newFolderName)
        {
            UniversalFileDropbox existingFile = GetFiles().Where(file => file.FileNameWithoutPath.ToLower() == newFolderName.ToLower()).FirstOrDefault() as UniversalFileDropbox;
            if (existingFile != null)
            {
                throw new InvalidFileNameException(existingFile.FullPath, $"Cannot create folder '{newFolderName}' because a file with the same name already exists.");
            }

            if (GetSubfolders().Where(folder => folder.FolderNameWithoutPath.ToLower() == newFolderName.ToLower()).FirstOrDefault() is UniversalFolderDropbox existingFolder)
            {
                return existingFolder;
            }

            // The new path is ApiSpecificItemPath plus "/" and the name, so an empty root path
            // gives "/name".
            var createFolderArg = new CreateFolderArg($"{ApiSpecificItemPath}/{newFolderName}");
            var createFolderResult = await DropboxClient.Files.CreateFolderV2Async(createFolderArg);
            // The result is built through the path and ID overload, so it has no parent folder.
            return await CreateAsync(AccessToken, createFolderResult.Metadata.PathDisplay, createFolderResult.Metadata.Id);
        }

        /// <summary>
        /// Reports how the folder was located. A GetMetadataError on the path lookup triggers a
        /// lookup by StorageSpecificId, but only when lookUpById is true.
        /// </summary>
        internal override async Task<UniversalItemSearchResult> SynchronizeWithStorageAsync(bool lookUpById = false)
        {
            UniversalItemSearchResult searchResult = UniversalItemSearchResult.NotFound;
            Log.Value.Info($"SynchronizeWithStorageAsync - Trying to find folder {FolderNameWithoutPath} by path");
            Metadata metaData = null;
            try
            {
                metaData = await DropboxHelper.FindMetaDataAsync(ApiSpecificItemPath, DropboxClient);
                searchResult = UniversalItemSearchResult.FoundByPath;
                Log.Value.Info($"Found");
            }
            catch (ApiException<GetMetadataError> e)
            {
                Log.Value.Info($"Not found");
                if (lookUpById)
                {
                    Log.Value.Info($"SynchronizeWithStorageAsync - Trying to find file {FolderNameWithoutPath} by ID");
                    try
                    {
                        metaData = await DropboxHelper.FindMetaDataAsync(StorageSpecificId, DropboxClient);
                        searchResult = UniversalItemSearchResult.FoundById;
                        Log.Value.Info($"Found");
                    }
                    catch (ApiException<GetMetadataError> e2)
                    {
                        searchResult = UniversalItemSearchResult.NotFound;
                        Log.Value.Info($"Not found");
                    }
                }
                else
                {
                    Log.Value.Info($"SynchronizeWithStorageAsync - Not trying to find file by ID");
                }
            }
            catch (System.ArgumentOutOfRangeException e)
            {

            }

            // An empty ApiSpecificItemPath with no metadata counts as found by path.
            // UpdateFolderInfo(null) then resets every field to empty. An
            // ArgumentOutOfRangeException leaves metaData null and the result NotFound unless this
            // check applies.
            if (metaData == null && string.IsNullOrEmpty(ApiSpecificItemPath))
            {
                searchResult = UniversalItemSearchResult.FoundByPath;
            }

            // On NotFound the existing fields are left unchanged.
            if (searchResult != UniversalItemSearchResult.NotFound)
            {
                UpdateFolderInfo(metaData);
            }
            return searchResult;
        }

        /// <summary>
        /// Null metadata clears all identity fields. Deleted metadata throws
        /// UniversalFileNotFoundException naming the kind of entry. Any other metadata is read as a
        /// folder through AsFolder.
        /// </summary>
        private void UpdateFolderInfo(Metadata metaData)
        {
            if (metaData == null)
            {
                FileDetails = null;
                StorageSpecificId = string.Empty;
                ApiSpecificItemPath = string.Empty;
                FullPath = string.Empty;
            }
            else
            {
                if (metaData.AsDeleted is DeletedMetadata deletedData)
                {
                    string type = deletedData.IsFolder ? "Folder" : "File";
                    throw new UniversalFileNotFoundException(deletedData.Name, $"{type} is deleted");
                }

                FileDetails = metaData;
                StorageSpecificId = FileDetails.AsFolder.Id;
                ApiSpecificItemPath = FileDetails.PathDisplay;
                FullPath = ApiSpecificItemPath.NormalizePath();
            }

            // This runs in both branches, so the name always follows the FullPath just set.
            FolderNameWithoutPath = !string.IsNullOrEmpty(FullPath) ? Path.GetFileName(FullPath) : string.Empty;
        }

        #region IEquatable

        /// <summary>
        /// Objects of any other type are never equal to this one.
        /// </summary>
        public override bool Equals(object obj) 
        {
            if (obj is not UniversalFolderDropbox other)
            {
                return false;
            }

            return Equals(other);
        }

        private bool Equals(UniversalFolderDropbox other)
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
                // Both parts are lowercased so that instances equal under the ignore-case Equals
                // hash the same; multiplying by 397 before the XOR keeps the two parts from
                // cancelling out. A null part contributes 0.
                return ((FullPath != null ? FullPath.ToLowerInvariant().GetHashCode() : 0) * 397) ^ (OwnerAccountName != null ? OwnerAccountName.ToLowerInvariant().GetHashCode() : 0);
            }
        }

        #endregion
    }
}
