/*
 * Keeps one encrypted token per account for the sign-in kind given by the type argument, in a JSON
 * file named after that type inside TokenCacheHelper.CacheFolder. The dictionary is loaded lazily
 * on first use through the Tokens property, or eagerly by LoadTokenCache. An update, or a removal
 * that finds the account, rewrites the whole file. Tokens are stored as Base64 text of UTF-8 bytes
 * protected with DataProtectionScope.CurrentUser, so only the same Windows user can turn them back
 * into plain text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace Vellalia.Shared.FileHandling.Storages.TokenCache
{
    /// <summary>
    /// Tokens of one kind of sign-in (CacheType) by account, kept in a file of the user's local
    /// application data, each token encrypted for the current user.
    /// </summary>
    internal class TokenCache<CacheType> : ITokenCache<CacheType>
    {
        /// <summary>
        /// The name uses only the type argument's short name without its namespace, so a type
        /// argument named Foo gives Foo.tokens in the cache folder.
        /// </summary>
        private readonly string m_CacheFilePath = Path.Combine(TokenCacheHelper.CacheFolder, typeof(CacheType).Name + ".tokens");
        /// <summary>
        /// Stays null until the first load; members read it through Tokens so that a load happens
        /// before the first lookup or change.
        /// </summary>
        private Dictionary<string, CachedToken> m_Tokens;

        public void LoadTokenCache()
        {
            // Replaces whatever is in memory with the file's contents; when no file exists yet,
            // the cache starts as an empty dictionary.
            m_Tokens = File.Exists(m_CacheFilePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, CachedToken>>(File.ReadAllText(m_CacheFilePath))
                : new Dictionary<string, CachedToken>();
        }

        public string LoadTokenFromCache(string account)
        {
            // A null account returns null without touching the cache; otherwise the stored Base64
            // text is decoded, unprotected for the current user and read as UTF-8.
            return account != null && Tokens.TryGetValue(account, out CachedToken cachedToken)
                ? Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(cachedToken.Token), null, DataProtectionScope.CurrentUser))
                : null;
        }

        public bool RemoveTokenFromCache(string account)
        {
            // Only a removal that actually took an entry out writes the file; a missing or null
            // account leaves the file untouched.
            bool removed = account != null && Tokens.Remove(account);
            if (removed)
            {
                Save();
            }

            return removed;
        }

        public void UpdateTokenCache(string storageProvider, string account, string token)
        {
            // Adds or replaces the account's entry; a null account throws from the dictionary
            // indexer before anything is written.
            Tokens[account] = new CachedToken
            {
                StorageProvider = storageProvider,
                Token = Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(token), null, DataProtectionScope.CurrentUser))
            };
            // Every update is written at once, so the file always matches memory after this call.
            Save();
        }

        public void DeleteTokenCache()
        {
            // Memory is cleared as well so the instance stays usable; File.Delete does nothing
            // when the file is already gone.
            m_Tokens = new Dictionary<string, CachedToken>();
            File.Delete(m_CacheFilePath);
        }

        private Dictionary<string, CachedToken> Tokens
        {
            get
            {
                if (m_Tokens == null)
                {
                    LoadTokenCache();
                }

                return m_Tokens;
            }
        }

        private void Save()
        {
            // Creates the folder when missing, then overwrites the file with the whole dictionary.
            Directory.CreateDirectory(TokenCacheHelper.CacheFolder);
            File.WriteAllText(m_CacheFilePath, JsonConvert.SerializeObject(m_Tokens));
        }

        /// <summary>
        /// JSON shape of one entry: StorageProvider is stored as given, Token holds the protected
        /// Base64 text.
        /// </summary>
        private class CachedToken
        {
            public string StorageProvider { get; set; }

            public string Token { get; set; }
        }
    }
}
