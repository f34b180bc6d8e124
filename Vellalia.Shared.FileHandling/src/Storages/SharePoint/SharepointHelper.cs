using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Microsoft.Graph;
using Vellalia.Shared.FileHandling.Exceptions;

namespace Vellalia.Shared.FileHandling.Storages.SharePoint
{
    /// <summary>
    /// Drive item requests of the Graph client for SharePoint and OneDrive. Item paths are given
    /// from the drive root, e.g. "/Docs/a.xlsx".
    /// </summary>
    internal static class SharepointHelper
    {
        private const string RootPathMarker = "root:";

        /// <summary>
        /// All children of the folder, over every page of the listing.
        /// </summary>
        public static async Task<IList<DriveItem>> GetFolderChildrenAsync(GraphServiceClient client, string folderId, string driveId)
        {
            var children = new List<DriveItem>();
            var page = await client.Drives[driveId].Items[folderId].Children.Request().GetAsync();
            while (page != null)
            {
                children.AddRange(page);
                page = page.NextPageRequest != null ? await page.NextPageRequest.GetAsync() : null;
            }

            return children;
        }

        public static async Task<DriveItem> FindDriveItemByPathAsync(string path, string driveId, GraphServiceClient graphClient)
        {
            return await FindDriveItemAsync(path, () => graphClient.Drives[driveId].Root.ItemWithPath(path).Request().GetAsync());
        }

        public static async Task<DriveItem> FindDriveItemByIdAsync(string storageSpecificId, string driveId, GraphServiceClient graphClient)
        {
            return await FindDriveItemAsync(storageSpecificId, () => graphClient.Drives[driveId].Items[storageSpecificId].Request().GetAsync());
        }

        /// <summary>
        /// Uploads through an upload session, which takes files of any size; an existing file at
        /// the path is replaced.
        /// </summary>
        public static async Task<DriveItem> OneDriveUploadLargeFileUsingPathAsync(Stream stream, GraphServiceClient client, string driveId, string path)
        {
            var uploadSession = await client.Drives[driveId].Root.ItemWithPath(path).CreateUploadSession().Request().PostAsync();
            var uploadResult = await new LargeFileUploadTask<DriveItem>(uploadSession, stream).UploadAsync();
            return uploadResult.ItemResponse;
        }

        public static async Task<DriveItem> CreateSubFolderAsync(GraphServiceClient client, string parentId, string driveId, string folderName)
        {
            return await client.Drives[driveId].Items[parentId].Children.Request().AddAsync(new DriveItem { Name = folderName, Folder = new Folder() });
        }

        /// <summary>
        /// The path of the item's folder from the drive root, e.g. "/Docs" for a parent reference
        /// path "/drive/root:/Docs"; empty for items in the root.
        /// </summary>
        public static string GetParentPath(DriveItem item)
        {
            string parentPath = item.ParentReference?.Path ?? string.Empty;
            int index = parentPath.IndexOf(RootPathMarker, StringComparison.Ordinal);
            return index < 0 ? string.Empty : Uri.UnescapeDataString(parentPath.Substring(index + RootPathMarker.Length));
        }

        public static string GetFilePath(DriveItem item)
        {
            return $"{GetParentPath(item)}/{item.Name}";
        }

        private static async Task<DriveItem> FindDriveItemAsync(string itemName, Func<Task<DriveItem>> request)
        {
            try
            {
                return await request();
            }
            catch (ServiceException e) when (e.StatusCode == HttpStatusCode.NotFound)
            {
                throw new UniversalFileNotFoundException(itemName, e.Message);
            }
        }
    }
}
