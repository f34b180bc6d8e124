/*
 * Wraps the Google Drive v3 client for metadata lookup, folder listing, account info, download,
 * upload and folder creation. Every public call uses the same pattern: a do/while loop that
 * retries on GoogleApiException, with a fresh GoogleDriveRepeatHandler per call, so the retry
 * budget applies to one call only. The loop ends only when an attempt succeeds or the handler lets
 * an exception escape. The single DriveService built from the credential is shared by all calls.
 * The only other state is the cached account info. Path lookups walk from the root listing down
 * through child listings, one folder at a time.
 */
namespace Vellalia.Shared.FileHandling.Storages.GoogleDrive
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;

    using Google;
    using Google.Apis.Auth.OAuth2;
    using Google.Apis.Download;
    using Google.Apis.Drive.v3;
    using Google.Apis.Upload;

    using DriveFile = Google.Apis.Drive.v3.Data.File;
    using FileList = Google.Apis.Drive.v3.Data.FileList;

    internal class GoogleDriveService : IGoogleDriveService
    {
        /// <summary>
        /// Passed to every GoogleDriveRepeatHandler this class creates. Each call starts its own
        /// count, so two calls in a row each get the full budget.
        /// </summary>
        private const int MaximumNumberOfRepetitions = 10;
        /// <summary>
        /// Shared by get, list and create requests, so each DriveFile returned from them carries
        /// the same set of populated fields. Fields left out here stay null on the returned
        /// objects.
        /// </summary>
        private const string QueryFields = "id, name, modifiedTime, parents, mimeType, size, trashed";

        /// <summary>
        /// HttpClientInitializer attaches the user credential to each request this service sends.
        /// </summary>
        private DriveService m_DriveService;
        /// <summary>
        /// Filled by GetAccountInfoAsync and reused on later calls unless they pass force.
        /// </summary>
        private Google.Apis.Drive.v3.Data.About m_AccountInfo;

        public GoogleDriveService(UserCredential accessToken)
        {
            m_DriveService = new DriveService(new Google.Apis.Services.BaseClientService.Initializer()
            {
                HttpClientInitializer = accessToken,
            });
        }

        /// <summary>
        /// Lists the children of pathId and returns the first one whose Id equals fileName, or null
        /// if none does.
        /// </summary>
        public async Task<DriveFile> FindMetaDataAsync(string pathId, string fileName)
        {
            FileList fileList = await GetFileListAsync(pathId);
            return fileList.Files.Where(metaData => metaData.Id == fileName).FirstOrDefault();
        }

        /// <summary>
        /// An empty or null identifier is sent as "root", so the metadata of the drive root comes
        /// back. Only the fields in QueryFields are filled.
        /// </summary>
        public async Task<DriveFile> FindMetaDataAsync(string fileIdentifier)
        {
            DriveFile file = null;
            bool repeat = true;
            GoogleDriveRepeatHandler repeatsHandler = new GoogleDriveRepeatHandler(MaximumNumberOfRepetitions);
            do
            {
                try
                {
                    FilesResource.GetRequest getRequest = m_DriveService.Files.Get(string.IsNullOrEmpty(fileIdentifier) ? "root" : fileIdentifier);
                    getRequest.Fields = QueryFields;
                    file = await getRequest.ExecuteAsync();
                    repeat = false;
                }
                catch (GoogleApiException exception)
                {
                    // The exception is not rethrown here, so the loop repeats unless the handler
                    // itself throws.
                    repeatsHandler.WaitIfUsageLimitExceeded(exception, "FindMetaDataAsync");
                }
            } while (repeat == true);

            return file;
        }

        /// <summary>
        /// Resolves a name path from the drive root. Example: "Docs/Reports/q1.pdf" lists root,
        /// then finds the folder "Docs" and lists it, then finds the folder "Reports" and lists it.
        /// It then returns the first child named "q1.pdf", which may be of any type. Both '/' and
        /// '\' split the path. Empty segments, such as a leading separator, are skipped.
        /// </summary>
        public async Task<DriveFile> FindMetaDataByPathAsync(string path)
        {
            FileList fileList = await GetFileListAsync(string.Empty);

            // Traverse the path and create for each folder a request
            string[] pathElements = path.Split(new[] { '/', '\\' });
            // The last element is skipped here because it names the target, which may be a file
            // and not a folder.
            for (int index = 0; index < pathElements.Count(); index++)
            {
                if (string.IsNullOrEmpty(pathElements[index]) == false &&
                    index != (pathElements.Count() - 1))
                {
                    // If no folder of that name exists, null is returned. Duplicate names resolve
                    // to the first match.
                    string fileId = fileList.Files
                        .Where(metaData => metaData.Name == pathElements[index] &&
                            metaData.MimeType == "application/vnd.google-apps.folder")
                        .FirstOrDefault()?.Id;
                    if (fileId == null)
                    {
                        return null;
                    }
                    fileList = await GetFileListAsync(fileId);
                }
            }

            // A path that ends in a separator leaves an empty last element, so the match is
            // against an empty name.
            DriveFile file = fileList.Files
                .Where(metaData => metaData.Name == pathElements[pathElements.Count() - 1])
                .FirstOrDefault();

            return file;
        }

        /// <summary>
        /// The path may be a bare folder id or end in one. Only the text after the last
        /// Constants.PathSeparator is used, and an empty path lists the root.
        /// </summary>
        public async Task<FileList> GetFileListAsync(string path)
        {
            FileList fileList = null;
            bool repeat = true;
            GoogleDriveRepeatHandler repeatsHandler = new GoogleDriveRepeatHandler(MaximumNumberOfRepetitions);
            do
            {
                try
                {
                    FilesResource.ListRequest listRequest = m_DriveService.Files.List();
                    string folderId = string.IsNullOrEmpty(path) ? "root" : path.Substring(path.LastIndexOf(Constants.PathSeparator) + 1);
                    // Backslashes are escaped before quotes so that the backslashes added for
                    // quotes are not doubled. For example, a value a'b becomes 'a\'b' in the
                    // query. Trashed children are excluded.
                    listRequest.Q = "'" + folderId.Replace("\\", "\\\\").Replace("'", "\\'") + "' in parents and trashed=false";
                    listRequest.Fields = "nextPageToken, files(" + QueryFields + ")";

                    // The first page's list is the accumulator that later pages are appended to.
                    // The whole listing restarts if an attempt fails partway.
                    fileList = await listRequest.ExecuteAsync();
                    while (string.IsNullOrEmpty(fileList.NextPageToken) == false)
                    {
                        listRequest.PageToken = fileList.NextPageToken;
                        FileList page = await listRequest.ExecuteAsync();
                        foreach (DriveFile pageFile in page.Files ?? new List<DriveFile>())
                        {
                            fileList.Files.Add(pageFile);
                        }
                        // The accumulator's token is replaced by the latest page's token, so the
                        // loop stops after the page that has none.
                        fileList.NextPageToken = page.NextPageToken;
                    }
                    repeat = false;
                }
                catch (GoogleApiException exception)
                {
                    repeatsHandler.WaitIfUsageLimitExceeded(exception, "GetFileListAsync");
                }
            } while (repeat == true);
            return fileList;
        }

        /// <summary>
        /// Only the "user" part of About is requested, so other About fields stay unset. With force
        /// false, a cached value is returned without any request.
        /// </summary>
        public async Task<Google.Apis.Drive.v3.Data.About> GetAccountInfoAsync(bool force = false)
        {
            bool repeat = true;
            GoogleDriveRepeatHandler repeatsHandler = new GoogleDriveRepeatHandler(MaximumNumberOfRepetitions);
            do
            {
                try
                {
                    if (m_AccountInfo == null || force == true)
                    {
                        AboutResource.GetRequest request = m_DriveService.About.Get();
                        request.Fields = "user";
                        m_AccountInfo = await request.ExecuteAsync();
                    }
                    repeat = false;
                }
                catch (GoogleApiException exception)
                {
                    repeatsHandler.WaitIfUsageLimitExceeded(exception, "GetAccountInfoAsync");
                }
            } while (repeat == true);
            return m_AccountInfo;
        }

        public async Task<MemoryStream> DownloadAsync(string id)
        {
            MemoryStream content = null;
            bool repeat = true;
            GoogleDriveRepeatHandler repeatsHandler = new GoogleDriveRepeatHandler(MaximumNumberOfRepetitions);
            do
            {
                try
                {
                    // A new stream on each attempt discards bytes from a failed earlier attempt.
                    content = new MemoryStream();
                    IDownloadProgress downloadProgress = await m_DriveService.Files.Get(id).DownloadAsync(content);
                    if (downloadProgress.Status == DownloadStatus.Failed)
                    {
                        // A failed download is turned into an exception. If that exception is a
                        // GoogleApiException, the catch below retries it. Anything else leaves the
                        // method.
                        throw downloadProgress.Exception ?? new IOException("Download failed.");
                    }
                    // Rewound so the caller reads from the first byte rather than from the end of
                    // what was written.
                    content.Position = 0;
                    repeat = false;
                }
                catch (GoogleApiException exception)
                {
                    repeatsHandler.WaitIfUsageLimitExceeded(exception, "DownloadAsync");
                }
            } while (repeat == true);
            return content;
        }

        public async Task<DriveFile> CreateAsync(string pathId, string name, Stream content, string mimeType)
        {
            DriveFile file = null;
            bool repeat = true;
            GoogleDriveRepeatHandler repeatsHandler = new GoogleDriveRepeatHandler(MaximumNumberOfRepetitions);
            do
            {
                try
                {
                    DriveFile fileMetaData = new DriveFile();
                    fileMetaData.Name = name;
                    // If there ist no pathId (e.g. root folder) the parents field of the drive file must not be set
                    fileMetaData.Parents = string.IsNullOrEmpty(pathId) ? null : new List<string> { pathId };
                    file = fileMetaData;

                    // Requesting QueryFields makes ResponseBody carry the same fields as the other
                    // lookups.
                    FilesResource.CreateMediaUpload request = m_DriveService.Files.Create(file, content, mimeType);
                    request.Fields = QueryFields;

                    IUploadProgress uploadProgress = await request.UploadAsync();
                    // UploadAsync reports failures in its result instead of throwing, so the
                    // failure is thrown here.
                    if (uploadProgress.Status == UploadStatus.Failed)
                    {
                        throw uploadProgress.Exception ?? new IOException("Upload failed.");
                    }
                    // The caller gets the server's record, including the new id, instead of the
                    // local metadata object.
                    file = request.ResponseBody;
                    repeat = false;
                }
                catch (GoogleApiException exception)
                {
                    repeatsHandler.WaitIfUsageLimitExceeded(exception, "CreateAsync");
                }
            } while (repeat == true);
            return file;
        }

        /// <summary>
        /// Replaces only the content of file id. The metadata argument is null, so name and parents
        /// stay as they are. The passed file supplies just the MIME type.
        /// </summary>
        public async Task<DriveFile> UploadAsync(string id, DriveFile file, Stream content)
        {
            bool repeat = true;
            GoogleDriveRepeatHandler repeatsHandler = new GoogleDriveRepeatHandler(MaximumNumberOfRepetitions);
            do
            {
                try
                {
                    FilesResource.UpdateMediaUpload updateRequest = m_DriveService.Files.Update(null, id, content, file.MimeType);
                    IUploadProgress updateProgress = await updateRequest.UploadAsync();
                    if (updateProgress.Status == UploadStatus.Failed)
                    {
                        throw updateProgress.Exception ?? new IOException("Upload failed.");
                    }
                    // Re-reads the metadata so the returned object reflects the updated size and
                    // modified time. This lookup has its own retry loop.
                    file = await FindMetaDataAsync(id);
                    repeat = false;
                }
                catch (GoogleApiException exception)
                {
                    repeatsHandler.WaitIfUsageLimitExceeded(exception, "UploadAsync");
                }
            } while (repeat == true);
            return file;
        }

        /// <summary>
        /// Unlike CreateAsync, an empty pathId sets an explicit "root" parent. No Fields are set,
        /// so the returned object holds only the fields the API sends back by default.
        /// </summary>
        public async Task<DriveFile> CreateDirectoryAsync(string pathId, string name)
        {
            DriveFile file = null;
            bool repeat = true;
            GoogleDriveRepeatHandler repeatsHandler = new GoogleDriveRepeatHandler(MaximumNumberOfRepetitions);
            do
            {
                try
                {
                    DriveFile fileMetaData = new DriveFile();
                    fileMetaData.Name = name;
                    fileMetaData.Parents = string.IsNullOrEmpty(pathId) ? new List<string> { "root" } : new List<string> { pathId };

                    file = fileMetaData;
                    file.MimeType = "application/vnd.google-apps.folder";
                    file = await m_DriveService.Files.Create(file).ExecuteAsync();
                    repeat = false;
                }
                catch (GoogleApiException exception)
                {
                    repeatsHandler.WaitIfUsageLimitExceeded(exception, "CreateDirectoryAsync");
                }
            } while (repeat == true);
            return file;
        }
    }
}
