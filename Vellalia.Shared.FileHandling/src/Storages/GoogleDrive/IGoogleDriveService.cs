using Google.Apis.Drive.v3.Data;
using System.IO;
using System.Threading.Tasks;
using File = Google.Apis.Drive.v3.Data.File;


namespace Vellalia.Shared.FileHandling.Storages.GoogleDrive {

    /// <summary>
    /// Parameters named pathId take a Drive folder id, while FindMetaDataByPathAsync takes a
    /// slash-separated name path.
    /// </summary>
    internal interface IGoogleDriveService {

        /// <summary>
        /// Try to find existing meta data info about a file on the google drive
        /// </summary>
        /// <param name="pathId">The path id which should be searched on</param>
        /// <param name="fileName">The filename to search for</param>
        /// <returns></returns>
        Task<File> FindMetaDataAsync(string pathId, string fileName);

        /// <summary>
        /// Try to find existing meta data info about a file on the google drive using the file id
        /// </summary>
        /// <param name="fileIdentifier">The unique file id</param>
        /// <returns>Returns existing meta data - file object or <see langword="null"/></returns>
        Task<File> FindMetaDataAsync(string fileIdentifier);

        /// <summary>
        /// Trys to find a file on google drive using the specific file path
        /// </summary>
        /// <param name="path">Full qualified path like 
        /// "one folder/another folder/and so on/file_to_search"</param>
        /// <returns></returns>
        Task<File> FindMetaDataByPathAsync(string path);

        Task<FileList> GetFileListAsync(string path);

        Task<About> GetAccountInfoAsync(bool force);

        /// <summary>
        /// The whole file is buffered in a MemoryStream, so memory use grows with file size.
        /// </summary>
        Task<MemoryStream> DownloadAsync(string id);

        /// <summary>
        /// This creates a new item under pathId, while UploadAsync writes to an existing id.
        /// </summary>
        Task<File> CreateAsync(string pathId, string name, Stream content, string mimeType);

        Task<File> UploadAsync(string id, File file, Stream content);

        /// <summary>
        /// Returns the new folder as a Drive File, whose Id later calls can take as pathId.
        /// </summary>
        Task<File> CreateDirectoryAsync(string pathId, string name);
    }
}
