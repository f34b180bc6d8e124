// Stand-in for Google.Apis.Drive.v3 (the Drive v3 client): DriveService with the Files and About
// requests the file handling calls, over the served Google.Apis packages. Drive itself is not
// reached: every request answers that the account is not signed in (HTTP 401), uploads report it
// in their progress.
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Google.Apis.Download;
using Google.Apis.Requests;
using Google.Apis.Services;
using Google.Apis.Upload;

namespace Google.Apis.Drive.v3
{
    public class DriveService
    {
        /// <summary>
        /// The initializer is ignored, so no credentials or HTTP client are set up.
        /// </summary>
        public DriveService(BaseClientService.Initializer initializer)
        {
            Files = new FilesResource();
            About = new AboutResource();
        }

        public virtual FilesResource Files { get; }

        public virtual AboutResource About { get; }

        public class Scope
        {
            public static string DriveFile = "https://www.googleapis.com/auth/drive.file";

            public static string DriveMetadataReadonly = "https://www.googleapis.com/auth/drive.metadata.readonly";

            public static string DriveReadonly = "https://www.googleapis.com/auth/drive.readonly";
        }

        internal static GoogleApiException NotSignedIn()
        {
            return new GoogleApiException("drive", "The account is not signed in")
            {
                HttpStatusCode = HttpStatusCode.Unauthorized,
                Error = new RequestError { Code = 401, Message = "The account is not signed in" }
            };
        }
    }

    public class DriveRequest<TResponse>
    {
        public virtual string Fields { get; set; }

        public Task<TResponse> ExecuteAsync()
        {
            return Task.FromException<TResponse>(DriveService.NotSignedIn());
        }
    }

    public class DriveUpload<TResponse>
    {
        public virtual string Fields { get; set; }

        /// <summary>
        /// Never set in this stub, so it stays null; the library fills it from the server's answer
        /// after a completed upload.
        /// </summary>
        public TResponse ResponseBody { get; private set; }

        public Task<IUploadProgress> UploadAsync()
        {
            return Task.FromResult<IUploadProgress>(new NotSignedInProgress());
        }

        private class NotSignedInProgress : IUploadProgress
        {
            public UploadStatus Status => UploadStatus.Failed;

            public long BytesSent => 0;

            public Exception Exception { get; } = DriveService.NotSignedIn();
        }
    }

    public class FilesResource
    {
        /// <summary>
        /// The arguments of these methods are ignored; each call returns a new request.
        /// </summary>
        public virtual GetRequest Get(string fileId)
        {
            return new GetRequest();
        }

        public virtual ListRequest List()
        {
            return new ListRequest();
        }

        public virtual CreateRequest Create(Data.File body)
        {
            return new CreateRequest();
        }

        public virtual CreateMediaUpload Create(Data.File body, Stream stream, string contentType)
        {
            return new CreateMediaUpload();
        }

        public virtual UpdateMediaUpload Update(Data.File body, string fileId, Stream stream, string contentType)
        {
            return new UpdateMediaUpload();
        }

        public class GetRequest : DriveRequest<Data.File>
        {
            /// <summary>
            /// Here the task itself faults with the error, while the library's downloader reports a
            /// failure through the returned progress, with DownloadStatus.Failed and the exception.
            /// </summary>
            public Task<IDownloadProgress> DownloadAsync(Stream stream)
            {
                return Task.FromException<IDownloadProgress>(DriveService.NotSignedIn());
            }
        }

        public class ListRequest : DriveRequest<Data.FileList>
        {
            public virtual string Q { get; set; }

            public virtual string PageToken { get; set; }
        }

        public class CreateRequest : DriveRequest<Data.File>
        {
        }

        public class CreateMediaUpload : DriveUpload<Data.File>
        {
        }

        public class UpdateMediaUpload : DriveUpload<Data.File>
        {
        }
    }

    public class AboutResource
    {
        public virtual GetRequest Get()
        {
            return new GetRequest();
        }

        public class GetRequest : DriveRequest<Data.About>
        {
        }
    }
}

namespace Google.Apis.Drive.v3.Data
{
    using System.Collections.Generic;

    public class File
    {
        public virtual string Id { get; set; }

        public virtual string Name { get; set; }

        public virtual string MimeType { get; set; }

        public virtual DateTime? ModifiedTime { get; set; }

        public virtual long? Size { get; set; }

        public virtual IList<string> Parents { get; set; }

        public virtual bool? Trashed { get; set; }
    }

    public class FileList
    {
        public virtual IList<File> Files { get; set; }

        public virtual string NextPageToken { get; set; }
    }

    public class About
    {
        public virtual UserData User { get; set; }

        public class UserData
        {
            public virtual string DisplayName { get; set; }

            public virtual string EmailAddress { get; set; }
        }
    }
}
