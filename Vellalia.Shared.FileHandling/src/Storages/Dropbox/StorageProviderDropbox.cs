/*
 * Creates Dropbox storages. From an access token it asks Dropbox for the account id and email to
 * build a configuration and then a controller. From a saved configuration it builds the controller
 * directly. Both ways go through StorageDropboxController.CreateAsync with the shared image
 * handler.
 */
using Vellalia.Shared.FileHandling.Exceptions;
using Vellalia.Shared.FileHandling.Properties;
using log4net;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using Dropbox.Api;
using Dropbox.Api.Users;

namespace Vellalia.Shared.FileHandling.Storages.Dropbox
{
    internal class StorageProviderDropbox : IStorageProvider
    {
        private readonly Lazy<ILog> m_Log = new Lazy<ILog>(() => LogManager.GetLogger("StorageProviderDropbox"));
        private readonly ImageHandler m_ImageHandler;

        public StorageProviderDropbox(ImageHandler imageHandler)
        {
            m_ImageHandler = imageHandler;
        }
        public Image StorageProviderIcon => Resources.Icon_Dropbox;
        public StorageType StorageType => StorageType.Dropbox;
        public string DisplayName => Resources.DisplayNameStorageDropbox;
        public StorageSubType SubType => StorageSubType.Dropbox;
        public async Task<IList<IStorageController>> ProvideStoragesAsync(object authentication)
        {
            // Gives an empty list, not null, when no configuration can be built, for example for a
            // non-string authentication object.
            IList<IStorageController> storages = new List<IStorageController>();
            var configuration = await ProvideStorageConfigurationAsync(authentication);
            if (configuration != null)
            {
                IStorageController storage = await StorageDropboxController.CreateAsync(configuration, m_ImageHandler);
                storages.Add(storage);
            }
            return storages;
        }
        public async Task<IStorageController> ProvideStorageAsync(StorageConfiguration storageConfiguration)
        {
            if (storageConfiguration.StorageType == StorageType.Dropbox)
            {
                return await StorageDropboxController.CreateAsync(storageConfiguration, m_ImageHandler);
            }
            // Configurations of other storage types give null.
            return null;
        }
        public async Task<StorageConfiguration> ProvideStorageConfigurationAsync(object acc)
        {
            StorageConfiguration storageConfiguration = null;
            // Only a string token is used; any other object gives a null configuration.
            if (acc is string token)
            {
                try
                {                
                    var client = new DropboxClient(token);
                    var account = await client.Users.GetCurrentAccountAsync();
                    // The account id becomes OwnerId, used for identifier matching, and the email
                    // becomes OwnerAccountName, used as the token-cache key. Root path, initial
                    // path and name are empty, so the model starts at the root.
                    storageConfiguration = new StorageConfiguration(StorageType.Dropbox, StorageSubType.Dropbox, account.AccountId, account.Email, string.Empty, string.Empty, "");
                }
                catch (DropboxException e)
                {
                    m_Log.Value.Error($"Failed to provide a StorageConfiguration: {e.Message.Trim()}");
                    // Dropbox failures are logged and rethrown as a configuration exception with
                    // the original as the inner exception.
                    throw new ProvideStorageConfigurationException(StorageType.Dropbox, e.Message, e);
                }
            }
            return storageConfiguration;
        }
    }
}
