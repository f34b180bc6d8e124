/*
 * Wraps a Google Drive folder as an IUniversalFolder. Each factory builds its own
 * GoogleDriveService from the credential. The listing methods sync metadata lazily, list entries
 * through that service and split them by the Drive folder MIME type. SynchronizeWithStorageAsync
 * looks the folder up by ApiSpecificItemPath, optionally falls back to StorageSpecificId, and
 * passes the result to UpdateFolderInfo. Child and new folder paths are built by joining ItemPath
 * and the name with "/".
 */
using Google.Apis.Auth.OAuth2;
using Google.Apis.Drive.v3.Data;
using Google.Apis.Util;
using Vellalia.Shared.FileHandling.Exceptions;
using Vellalia.Shared.FileHandling.Helper;
using Vellalia.Shared.FileHandling.Storages.GoogleDrive;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Vellalia.Shared.FileHandling.UniversalFiles
{
    internal sealed class UniversalFolderGoogleDrive : UniversalItemGoogleDrive, IUniversalFolder
    {
        /// <summary>
        /// Last segment of FullPath, or empty when FullPath is empty.
        /// </summary>
        public string FolderNameWithoutPath { get; private set; } = string.Empty;

        private UniversalFolderGoogleDrive(UniversalFolderGoogleDrive parentFolder = null) : base(parentFolder)
        {
        }

        /// <summary>
        /// The identifier yields a path, a file ID and a path ID; only the path and path ID are
        /// used to build the folder.
        /// </summary>
        public static async Task<UniversalFolderGoogleDrive> CreateAsync(UserCredential accessToken, string fileIdentifier)
        {
            UniversalItemGoogleDriveHelper.ParseIdentifier(fileIdentifier, out _, out var path, out var fileId, out var pathId);
            return await CreateAsync(accessToken, path, pathId);
        }

        public static async Task<UniversalFolderGoogleDrive> CreateAsync(UserCredential accessToken, string path, string pathId)
        {
            UniversalFolderGoogleDrive ret = new UniversalFolderGoogleDrive();
            // A new GoogleDriveService is made here for each folder. Subfolders from
            // GetSubfoldersAsync and CreateNewSubFolderAsync also come through this overload, so
            // each gets its own service, while files share their folder's service.
            await ret.InitializeAsync(accessToken, new GoogleDriveService(accessToken), path, pathId, string.Empty);
            ret.FolderNameWithoutPath = !string.IsNullOrEmpty(ret.FullPath) ? Path.GetFileName(ret.FullPath) : string.Empty;

            return ret;
        }

        public IEnumerable<IUniversalFile> GetFiles()
        {
            // Runs the async listing on the thread pool and blocks until it completes.
            return Task.Run(GetFilesAsync).GetAwaiter().GetResult();
        }

        public async Task<IEnumerable<IUniversalFile>> GetFilesAsync()
        {
            // Loads metadata on first use, with the ID fallback enabled.
            if (FileDetails == null)
            {
                await SynchronizeWithStorageAsync(true);
            }

            UniversalItemGoogleDriveHelper.ParseIdentifier(GetIdentifier(), out _, out var path, out _, out _);
            // Files are listed using ApiSpecificItemPath as the query argument.
            Google.Apis.Drive.v3.Data.FileList fileList = await GoogleDriveService.GetFileListAsync(ApiSpecificItemPath);

            // Every entry whose MIME type is not the Drive folder type is treated as a file.
            return await Task.WhenAll(fileList.Files.Where(metadata => metadata.MimeType != "application/vnd.google-apps.folder").Select(async metadata => await UniversalFileGoogleDrive.CreateAsync(AccessToken, GoogleDriveService, metadata, this)));
        }

        public IEnumerable<IUniversalFolder> GetSubfolders()
        {
            return Task.Run(GetSubfoldersAsync).GetAwaiter().GetResult();
        }

        public async Task<IEnumerable<IUniversalFolder>> GetSubfoldersAsync()
        {
            if (FileDetails == null)
            {
                await SynchronizeWithStorageAsync(true);
            }

            UniversalItemGoogleDriveHelper.ParseIdentifier(GetIdentifier(), out _, out var path, out _, out _);
            // Subfolders are listed using StorageSpecificId as the query argument.
            Google.Apis.Drive.v3.Data.FileList fileList = await GoogleDriveService.GetFileListAsync(StorageSpecificId);

            // Each child path is ItemPath plus "/" plus the Drive name, so "/docs" and "reports"
            // give "/docs/reports".
            return await Task.WhenAll(fileList.Files.Where(metadata => metadata.MimeType == "application/vnd.google-apps.folder").Select(async metadata => await CreateAsync(AccessToken, ItemPath + "/" + metadata.Name, metadata.Id)));
        }

        /// <summary>
        /// Names are compared ignoring case. A matching file throws, a matching folder is returned,
        /// and otherwise a folder is created under StorageSpecificId.
        /// </summary>
        internal async Task<IUniversalFolder> CreateNewSubFolderAsync(string newFolderName)
        {
            UniversalFileGoogleDrive existingFile = GetFiles().Where(file => file.FileNameWithoutPath.ToLower() == newFolderName.ToLower()).FirstOrDefault() as UniversalFileGoogleDrive;
            if (existingFile != null)
            {
                throw new InvalidFileNameException(existingFile.FullPath, $"Cannot create folder '{newFolderName}' because a file with the same name already exists.");
            }

            if (GetSubfolders().Where(folder => folder.FolderNameWithoutPath.ToLower() == newFolderName.ToLower()).FirstOrDefault() is UniversalFolderGoogleDrive existingFolder)
            {
                return existingFolder;
            }

            var createdFolderArg = await GoogleDriveService.CreateDirectoryAsync(StorageSpecificId, newFolderName);
            // The returned folder is built from the name and ID Drive reports for the created
            // folder, without a parent folder.
            return await CreateAsync(AccessToken, ItemPath + "/" + createdFolderArg.Name, createdFolderArg.Id);
        }

        /// <summary>
        /// Any exception from a lookup counts as not found, not only a missing item.
        /// </summary>
        internal override async Task<UniversalItemSearchResult> SynchronizeWithStorageAsync(bool lookUpById = false)
        {
            UniversalItemSearchResult searchResult = UniversalItemSearchResult.NotFound;
            Log.Value.Info($"SynchronizeWithStorageAsync - Trying to find folder {FolderNameWithoutPath} by path");
            object metaData = null;
            try
            {
                metaData = await GoogleDriveService.FindMetaDataAsync(ApiSpecificItemPath);
                searchResult = UniversalItemSearchResult.FoundByPath;
                Log.Value.Info($"Found");
            }
            catch (System.Exception e)
            {
                Log.Value.Info($"Not found");
                if (lookUpById)
                {
                    Log.Value.Info($"SynchronizeWithStorageAsync - Trying to find file {FolderNameWithoutPath} by ID");
                    try
                    {
                        metaData = await GoogleDriveService.FindMetaDataAsync(StorageSpecificId);
                        searchResult = UniversalItemSearchResult.FoundById;
                        Log.Value.Info($"Found");
                    }
                    catch (System.Exception e2)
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

            // An empty ApiSpecificItemPath with no metadata is treated as found by path, which
            // then clears the fields through UpdateFolderInfo(null).
            if (metaData == null && string.IsNullOrEmpty(ApiSpecificItemPath))
            {
                searchResult = UniversalItemSearchResult.FoundByPath;
            }

            if (searchResult != UniversalItemSearchResult.NotFound)
            {
                // The lookup result is cast to a Drive File; a result of any other type becomes
                // null and clears the fields.
                UpdateFolderInfo(metaData as Google.Apis.Drive.v3.Data.File);
            }
            return searchResult;
        }

        /// <summary>
        /// Null clears all identity fields, and a trashed item throws. Otherwise only FileDetails
        /// and StorageSpecificId change, and the path fields keep their values.
        /// FolderNameWithoutPath is then recomputed from FullPath.
        /// </summary>
        private void UpdateFolderInfo(Google.Apis.Drive.v3.Data.File metaData)
        {
            if (metaData == null)
            {
                FileDetails = null;
                StorageSpecificId = string.Empty;
                ApiSpecificItemPath = string.Empty;
                ItemPath = string.Empty;
                FullPath = string.Empty;
            }
            else
            {
                if (metaData.Trashed == true)
                {
                    string type = metaData.MimeType == "application/vnd.google-apps.folder" ? "Folder" : "File";
                    throw new UniversalFileNotFoundException(metaData.Name, $"{type} is deleted");
                }

                FileDetails = metaData;
                StorageSpecificId = FileDetails.Id;
            }
            FolderNameWithoutPath = !string.IsNullOrEmpty(FullPath) ? Path.GetFileName(FullPath) : string.Empty;
        }
    }
}
