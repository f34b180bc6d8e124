/*
 * Connects MSAL's in-memory token cache to one shared file. Before each cache access the file is
 * read, unprotected for the current user and loaded into the cache. After an access that changed
 * the cache, its serialized state is protected and written back. EnableSerialization must be
 * called on a cache before use for this to happen, and one static lock keeps reads and writes of
 * the file from overlapping within the process.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using Microsoft.Identity.Client;

namespace Vellalia.Shared.FileHandling.Storages
{
    /// <summary>
    /// Keeps MSAL's token cache in a file of the user's local application data, encrypted for the
    /// current user, so signed-in Microsoft accounts survive a restart.
    /// </summary>
    internal static class TokenCacheHelper
    {
        /// <summary>
        /// Shared folder under local application data; TokenCache writes its per-type files here as
        /// well.
        /// </summary>
        internal static readonly string CacheFolder = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Vellalia", "FileHandling");

        private static readonly string CacheFilePath = Path.Combine(CacheFolder, "msal.cache");
        /// <summary>
        /// Guards every read and write of the cache file so a load never sees a half-written file
        /// from this process.
        /// </summary>
        private static readonly object FileLock = new object();

        /// <summary>
        /// Registers both callbacks on the given cache; without this call MSAL keeps tokens in
        /// memory only.
        /// </summary>
        public static void EnableSerialization(ITokenCache tokenCache)
        {
            tokenCache.SetBeforeAccess(BeforeAccessNotification);
            tokenCache.SetAfterAccess(AfterAccessNotification);
        }

        private static void BeforeAccessNotification(TokenCacheNotificationArgs args)
        {
            lock (FileLock)
            {
                // When no file exists yet, null is handed to MSAL instead of data.
                args.TokenCache.DeserializeMsalV3(File.Exists(CacheFilePath)
                    ? ProtectedData.Unprotect(File.ReadAllBytes(CacheFilePath), null, DataProtectionScope.CurrentUser)
                    : null);
            }
        }

        private static void AfterAccessNotification(TokenCacheNotificationArgs args)
        {
            // Writing only on a change avoids rewriting the file after plain lookups.
            if (args.HasStateChanged)
            {
                lock (FileLock)
                {
                    // Creates the folder on the first write, before any file exists.
                    Directory.CreateDirectory(CacheFolder);
                    File.WriteAllBytes(CacheFilePath, ProtectedData.Protect(args.TokenCache.SerializeMsalV3(), null, DataProtectionScope.CurrentUser));
                }
            }
        }
    }
}
