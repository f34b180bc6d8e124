/*
 * Caches tokens per account. It can load the whole cache, read or remove one entry, update an
 * entry tagged with its provider, or delete the cache.
 */
namespace Vellalia.Shared.FileHandling.Storages.TokenCache {
    internal interface ITokenCache<CacheType> {

        void LoadTokenCache();

        string LoadTokenFromCache(string account);

        bool RemoveTokenFromCache(string account);

        void UpdateTokenCache(string storageProvider, string account, string token);

        void DeleteTokenCache();

    }
}
