/*
 * Static helpers that split Dropbox paths and look up item metadata through a given client.
 */
using System;
using System.Threading.Tasks;
using Dropbox.Api;
using Dropbox.Api.Files;

namespace Vellalia.Shared.FileHandling.Storages.Dropbox
{
    internal static class DropboxHelper
    {
        #region Public
        public static string GetDirectoryName(string path)
        {
            // Example: "/Docs/a.txt" gives "/Docs". "/Docs" gives "", because the slash is at
            // index 0, and a path with no slash also gives "".
            int index = path.LastIndexOf("/", StringComparison.Ordinal);
            if (index == -1)
            {
                return string.Empty;
            }
            return path.Substring(0, index);
        }
        public static async Task<Metadata> FindMetaDataAsync(string fileIdentifier, DropboxClient client, bool suppressExceptions = true)
        {
            Metadata data;
            try
            {
                data = await client.Files.GetMetadataAsync(fileIdentifier);
            }
            catch (Exception)
            {
                // With the default of true, any failure, including a missing item, comes back as
                // null. Callers therefore cannot tell "not found" from "request failed".
                if (!suppressExceptions)
                {
                    throw;
                }
                data = null;
            }
            return data;
        }
        #endregion
    }
}
