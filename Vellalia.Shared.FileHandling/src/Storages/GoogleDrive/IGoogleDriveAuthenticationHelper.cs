using System.Threading.Tasks;
using Google.Apis.Auth.OAuth2;

using log4net;
using Microsoft.Identity.Client;

namespace Vellalia.Shared.FileHandling.Storages.GoogleDrive {
    /// <summary>
    /// Helper class to authenticate an Google Drive account
    /// </summary>
    internal interface IGoogleDriveAuthenticationHelper {

        /// <summary>
        /// Checks if an access token exists in the cache. If so the token will be returned otherwise a new token will be created.
        /// </summary>
        /// <returns>The access token of the user</returns>
        Task<UserCredential> GetAccessTokenAsync(string userEmail);

        /// <summary>
        /// Removes an access token from the cache, if it exists.
        /// </summary>
        /// <param name="userEmail"></param>
        /// <returns></returns>
        bool RemoveTokenFromCache(string userEmail);
    }
}
