/*
 * An IDataStore that also updates its token cache from a UserCredential.
 */
using System.Threading.Tasks;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Util.Store;

namespace Vellalia.Shared.FileHandling.Storages.GoogleDrive {
    internal interface IGoogleTokenStorage : IDataStore {

        Task UpdateTokenCacheAsync(UserCredential userCredential);
    }
}
