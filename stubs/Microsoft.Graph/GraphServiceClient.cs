// Stand-in for the Microsoft Graph client 4.x (Microsoft.Graph): GraphServiceClient with the drive
// item requests the file handling calls. Graph itself is not reached: every request answers that
// the account is not signed in (ServiceException, HTTP 401).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Microsoft.Graph
{
    public interface IAuthenticationProvider
    {
        Task AuthenticateRequestAsync(HttpRequestMessage request);
    }

    public class DelegateAuthenticationProvider : IAuthenticationProvider
    {
        private readonly Func<HttpRequestMessage, Task> m_AuthenticateRequestAsyncDelegate;

        public DelegateAuthenticationProvider(Func<HttpRequestMessage, Task> authenticateRequestAsyncDelegate)
        {
            m_AuthenticateRequestAsyncDelegate = authenticateRequestAsyncDelegate;
        }

        public Task AuthenticateRequestAsync(HttpRequestMessage request)
        {
            return m_AuthenticateRequestAsyncDelegate(request);
        }
    }

    public class GraphServiceClient
    {
        /// <summary>
        /// Both arguments are ignored and nothing is ever sent; the Graph client uses the base URL
        /// and the authentication provider for each request it sends.
        /// </summary>
        public GraphServiceClient(string baseUrl, IAuthenticationProvider authenticationProvider)
        {
        }

        public DrivesCollectionRequestBuilder Drives { get; } = new DrivesCollectionRequestBuilder();

        internal static Task<T> NotSignedIn<T>()
        {
            // Every request in this stub ends here, in a task already faulted with a
            // ServiceException carrying HTTP 401, whereas the Graph client sends the request and
            // returns the service's answer.
            return Task.FromException<T>(new ServiceException(new Error { Code = "InvalidAuthenticationToken", Message = "The account is not signed in" }, HttpStatusCode.Unauthorized));
        }
    }

    public class Error
    {
        public string Code { get; set; }

        public string Message { get; set; }
    }

    public class ServiceException : Exception
    {
        public ServiceException(Error error, HttpStatusCode statusCode = default(HttpStatusCode)) : base(error?.Message)
        {
            Error = error;
            StatusCode = statusCode;
        }

        public Error Error { get; }

        public HttpStatusCode StatusCode { get; }
    }

    public class DrivesCollectionRequestBuilder
    {
        /// <summary>
        /// The drive id is ignored here, as are the item ids and paths below; the Graph client
        /// builds them into the request URL.
        /// </summary>
        public DriveRequestBuilder this[string id] => new DriveRequestBuilder();
    }

    public class DriveRequestBuilder
    {
        public DriveItemRequestBuilder Root => new DriveItemRequestBuilder();

        public DriveItemsCollectionRequestBuilder Items => new DriveItemsCollectionRequestBuilder();
    }

    public class DriveItemsCollectionRequestBuilder
    {
        public DriveItemRequestBuilder this[string id] => new DriveItemRequestBuilder();
    }

    public class DriveItemRequestBuilder
    {
        public DriveItemRequest Request() => new DriveItemRequest();

        public DriveItemRequestBuilder ItemWithPath(string path) => new DriveItemRequestBuilder();

        public DriveItemChildrenCollectionRequestBuilder Children => new DriveItemChildrenCollectionRequestBuilder();

        public DriveItemCreateUploadSessionRequestBuilder CreateUploadSession() => new DriveItemCreateUploadSessionRequestBuilder();
    }

    public class DriveItemRequest
    {
        public Task<DriveItem> GetAsync() => GraphServiceClient.NotSignedIn<DriveItem>();
    }

    public class DriveItemChildrenCollectionRequestBuilder
    {
        public DriveItemChildrenCollectionRequest Request() => new DriveItemChildrenCollectionRequest();
    }

    public class DriveItemChildrenCollectionRequest
    {
        public Task<DriveItemChildrenCollectionPage> GetAsync() => GraphServiceClient.NotSignedIn<DriveItemChildrenCollectionPage>();

        public Task<DriveItem> AddAsync(DriveItem driveItem) => GraphServiceClient.NotSignedIn<DriveItem>();
    }

    public class DriveItemChildrenCollectionPage : List<DriveItem>
    {
        public DriveItemChildrenCollectionRequest NextPageRequest { get; set; }
    }

    public class DriveItemCreateUploadSessionRequestBuilder
    {
        public DriveItemCreateUploadSessionRequest Request() => new DriveItemCreateUploadSessionRequest();
    }

    public class DriveItemCreateUploadSessionRequest
    {
        public Task<UploadSession> PostAsync() => GraphServiceClient.NotSignedIn<UploadSession>();
    }

    public class UploadSession
    {
    }

    public class UploadResult<T>
    {
        public T ItemResponse { get; set; }
    }

    public class LargeFileUploadTask<T>
    {
        public LargeFileUploadTask(UploadSession uploadSession, Stream uploadStream)
        {
        }

        public Task<UploadResult<T>> UploadAsync() => GraphServiceClient.NotSignedIn<UploadResult<T>>();
    }

    public class DriveItem
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public long? Size { get; set; }

        public DateTimeOffset? LastModifiedDateTime { get; set; }

        public ItemReference ParentReference { get; set; }

        public Folder Folder { get; set; }

        public File File { get; set; }

        public string WebUrl { get; set; }
    }

    public class ItemReference
    {
        public string DriveId { get; set; }

        public string Id { get; set; }

        public string Path { get; set; }
    }

    public class Folder
    {
    }

    public class File
    {
    }
}
