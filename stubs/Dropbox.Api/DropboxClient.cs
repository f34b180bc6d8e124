// Stand-in for the Dropbox .NET SDK (Dropbox.Api): DropboxClient with the Users and Files routes the
// file handling calls. No Dropbox service is reached: an access token is never accepted, so every
// route answers that the account is not signed in (AuthException).
using System;
using System.IO;
using System.Threading.Tasks;
using Dropbox.Api.Files;
using Dropbox.Api.Users;

namespace Dropbox.Api
{
    public class DropboxClient
    {
        /// <summary>
        /// The token is ignored and nothing is sent; the SDK's client keeps it for its requests.
        /// </summary>
        public DropboxClient(string oauth2AccessToken)
        {
            Users = new UsersUserRoutes();
            Files = new FilesUserRoutes();
        }

        public UsersUserRoutes Users { get; }

        public FilesUserRoutes Files { get; }

        internal static Task<T> NotSignedIn<T>()
        {
            // Every route here fails at once with this exception; the SDK's routes call the
            // service and fail this way only when the token is rejected.
            return Task.FromException<T>(new AuthException("invalid_access_token: the account is not signed in"));
        }
    }

    public class DropboxException : Exception
    {
        public DropboxException(string message) : base(message)
        {
        }
    }

    public class AuthException : DropboxException
    {
        public AuthException(string message) : base(message)
        {
        }
    }

    public class ApiException<TError> : DropboxException
    {
        public ApiException(string message) : base(message)
        {
        }
    }
}

namespace Dropbox.Api.Users
{
    public class FullAccount
    {
        public string AccountId { get; set; }

        public string Email { get; set; }
    }

    public class UsersUserRoutes
    {
        public Task<FullAccount> GetCurrentAccountAsync()
        {
            return DropboxClient.NotSignedIn<FullAccount>();
        }
    }
}

namespace Dropbox.Api.Files
{
    public class FilesUserRoutes
    {
        public Task<Metadata> GetMetadataAsync(string path)
        {
            return DropboxClient.NotSignedIn<Metadata>();
        }

        public Task<ListFolderResult> ListFolderAsync(string path)
        {
            return DropboxClient.NotSignedIn<ListFolderResult>();
        }

        /// <summary>
        /// Takes fewer parameters than the SDK's UploadAsync, which also has autorename,
        /// client-modified and mute before body.
        /// </summary>
        public Task<FileMetadata> UploadAsync(string path, WriteMode mode = null, Stream body = null)
        {
            return DropboxClient.NotSignedIn<FileMetadata>();
        }

        public Task<CreateFolderResult> CreateFolderV2Async(CreateFolderArg createFolderArg)
        {
            return DropboxClient.NotSignedIn<CreateFolderResult>();
        }
    }

    public class Metadata
    {
        public string Name { get; set; }

        public string PathDisplay { get; set; }

        public string PathLower { get; set; }

        public bool IsFile => this is FileMetadata;

        public bool IsFolder => this is FolderMetadata;

        public FileMetadata AsFile => this as FileMetadata;

        public FolderMetadata AsFolder => this as FolderMetadata;

        public DeletedMetadata AsDeleted => this as DeletedMetadata;
    }

    public class FileMetadata : Metadata
    {
        public string Id { get; set; }

        public DateTime ServerModified { get; set; }

        public ulong Size { get; set; }
    }

    public class FolderMetadata : Metadata
    {
        public string Id { get; set; }
    }

    public class DeletedMetadata : Metadata
    {
    }

    public class ListFolderResult
    {
        public System.Collections.Generic.IList<Metadata> Entries { get; set; }
    }

    public class GetMetadataError
    {
    }

    public class CreateFolderArg
    {
        public CreateFolderArg(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }

    public class CreateFolderResult
    {
        public FolderMetadata Metadata { get; set; }
    }

    public class WriteMode
    {
        public sealed class Add : WriteMode
        {
            public static readonly Add Instance = new Add();
        }

        public sealed class Overwrite : WriteMode
        {
            public static readonly Overwrite Instance = new Overwrite();
        }
    }
}
