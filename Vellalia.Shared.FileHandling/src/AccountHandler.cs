using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Vellalia.Shared.FileHandling.Storages.Dropbox;
using Vellalia.Shared.FileHandling.Storages.GoogleDrive;
using Vellalia.Shared.FileHandling.Storages.SharePoint;
using log4net;

namespace Vellalia.Shared.FileHandling
{
    /// <summary>
    /// Keeps the signed-in accounts of this process by storage type and account name: an access
    /// token for Dropbox, a UserCredential for Google Drive, an AuthenticationResult for
    /// SharePoint/OneDrive and the root path for local storages.
    /// </summary>
    internal static class AccountHandler
    {
        private static readonly Lazy<ILog> Log = new Lazy<ILog>(() => LogManager.GetLogger(nameof(AccountHandler)));

        private static readonly Dictionary<Tuple<StorageType, string>, object> Accounts = new Dictionary<Tuple<StorageType, string>, object>();

        public static bool TryGetAccount(StorageType storageType, string accountName, out object account)
        {
            lock (Accounts)
            {
                return Accounts.TryGetValue(Tuple.Create(storageType, accountName ?? string.Empty), out account);
            }
        }

        public static bool TryRemoveAccount(StorageType storageType, string accountName)
        {
            lock (Accounts)
            {
                return Accounts.Remove(Tuple.Create(storageType, accountName ?? string.Empty));
            }
        }

        /// <summary>
        /// Returns the known account or signs in. An empty account name always signs in anew (a
        /// further account) and keeps nothing. Null when the sign-in was aborted.
        /// </summary>
        public static async Task<object> GetOrCreateAccountAsync(StorageType storageType, string accountName)
        {
            accountName = accountName ?? string.Empty;
            if (accountName.Length > 0 && TryGetAccount(storageType, accountName, out object account))
            {
                return account;
            }

            Log.Value.Info($"{nameof(GetOrCreateAccountAsync)}: signing in to {storageType}");
            switch (storageType)
            {
                case StorageType.Dropbox:
                    account = await DropboxAuthenticationHelper.Instance.GetAccessTokenAsync(accountName);
                    break;
                case StorageType.GoogleDrive:
                    account = await GoogleDriveAuthenticationHelper.Instance.GetAccessTokenAsync(accountName);
                    break;
                case StorageType.SharePointOneDrive:
                    account = await SharePointAuthenticationHelper.GetSharePointAccountAuthenticationAsync(accountName);
                    break;
                default:
                    account = accountName;
                    break;
            }

            if (account != null && accountName.Length > 0)
            {
                lock (Accounts)
                {
                    Accounts[Tuple.Create(storageType, accountName)] = account;
                }
            }

            return account;
        }
    }
}
