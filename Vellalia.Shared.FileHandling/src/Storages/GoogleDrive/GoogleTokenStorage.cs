/*
 * Implements the Google auth library's IDataStore on top of the shared token cache. The write is
 * split into two steps. StoreAsync only serializes the token into memory. UpdateTokenCacheAsync
 * later writes that text to the cache, keyed by storage display name and the account's email
 * address, which it fetches through a GoogleDriveService. StoreAsync must therefore run before
 * UpdateTokenCacheAsync, or nothing is persisted. Reads return a cached token only when the
 * configuration enables the token cache.
 */
namespace Vellalia.Shared.FileHandling.Storages.GoogleDrive
{
    using System;
    using System.Threading.Tasks;

    using Google.Apis.Auth.OAuth2;
    using Google.Apis.Json;
    using Google.Apis.Util.Store;

    using Vellalia.Shared.FileHandling.Storages.TokenCache;

    using log4net;

    internal class GoogleTokenStorage : IGoogleTokenStorage, IDataStore
    {
        private static readonly Lazy<ILog> Log = new Lazy<ILog>(() => LogManager.GetLogger(nameof(GoogleDriveAuthenticationHelper)));

        /// <summary>
        /// Holds the last token passed to StoreAsync until UpdateTokenCacheAsync persists it. A
        /// later StoreAsync overwrites it.
        /// </summary>
        private string m_TempSerializedToken;
        private ITokenCache<IGoogleTokenStorage> m_TokenCache;

        public GoogleTokenStorage()
        {
            m_TokenCache = new TokenCache<IGoogleTokenStorage>();
        }

        public Task ClearAsync()
        {
            Log.Value.Info($"Start clearing Token Cache");

            m_TokenCache.DeleteTokenCache();
            // Task.Delay(0) returns a task that has already completed, so the work above runs
            // synchronously.
            return Task.Delay(0);
        }

        public Task DeleteAsync<T>(string key)
        {
            Log.Value.Info($"Start deleting key ({key}) from Token Cache");
            // This check runs after the log line, and the ArgumentException is thrown directly to
            // the caller rather than through the returned task.
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentException("Key must have a value", nameof(key));
            }

            m_TokenCache.RemoveTokenFromCache(key);
            return Task.Delay(0);
        }

        /// <summary>
        /// The account argument is the cache key. Returning default(T) tells the auth flow that
        /// nothing is stored, so it obtains a new token.
        /// </summary>
        public Task<T> GetAsync<T>(string account)
        {
            Log.Value.Info($"Start get token for account ({account}) from Token Cache");
            var tcs = new TaskCompletionSource<T>();

            string serializedToken = m_TokenCache.LoadTokenFromCache(account);
            Log.Value.Info($"Can get token from cache ({Configuration.Instance.GoogleDriveOAuth2UseTokenCache})");
            if (string.IsNullOrEmpty(serializedToken) == false &&
                Configuration.Instance.GoogleDriveOAuth2UseTokenCache == true)
            {
                Log.Value.Info($"Get token from Cache");

                try
                {
                    tcs.SetResult(NewtonsoftJsonSerializer.Instance.Deserialize<T>(serializedToken));
                }
                catch (Exception exception)
                {
                    // A token that cannot be deserialized comes back as a faulted task instead of
                    // a synchronous throw.
                    tcs.SetException(exception);
                }
            }
            else
            {
                Log.Value.Info($"Get new token from Google");

                tcs.SetResult(default(T));
            }
            return tcs.Task;
        }

        /// <summary>
        /// The key is ignored. Only the serialized value is kept, in memory, until
        /// UpdateTokenCacheAsync runs.
        /// </summary>
        public Task StoreAsync<T>(string key, T value)
        {
            Log.Value.Info($"Start store token to Token Cache");

            m_TempSerializedToken = NewtonsoftJsonSerializer.Instance.Serialize(value);
            return Task.Delay(0);
        }

        public async Task UpdateTokenCacheAsync(UserCredential userCredential)
        {
            Log.Value.Info($"Start update Token Cache");

            if (m_TempSerializedToken != null &&
                Configuration.Instance.GoogleDriveOAuth2UseTokenCache == true)
            {
                GoogleDriveService driveService = new GoogleDriveService(userCredential);

                // The account's email address becomes the cache key. The cached account info is
                // used if this new service already has it, which it cannot on first use.
                Google.Apis.Drive.v3.Data.About about = await driveService.GetAccountInfoAsync();
                m_TokenCache.UpdateTokenCache(Properties.Resources.DisplayNameStorageGoogleDrive, about.User.EmailAddress, m_TempSerializedToken);
            }
        }
    }
}
