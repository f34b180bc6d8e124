/*
 * Creates Google Drive storage controllers, either from a fresh user credential or from a saved
 * configuration. For a credential, it asks Drive for the user's identity and builds a
 * configuration from it. A controller is then made from that configuration. Credentials that are
 * not UserCredential objects produce no configuration and no storages.
 */
namespace Vellalia.Shared.FileHandling.Storages.GoogleDrive
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Threading.Tasks;
    using Google.Apis.Auth.OAuth2;
    using Google.Apis.Drive.v3;
    using Google.Apis.Services;
    using Vellalia.Shared.FileHandling.Exceptions;
    using Vellalia.Shared.FileHandling.UniversalFiles;
    using log4net;
    using Resources = Properties.Resources;

    internal class StorageProviderGoogleDrive : IStorageProvider
    {
        private readonly ImageHandler m_ImageHandler;
        private readonly Lazy<ILog> m_Log = new Lazy<ILog>(() => LogManager.GetLogger(nameof(StorageProviderGoogleDrive)));

        public StorageProviderGoogleDrive(ImageHandler imageHandler)
        {
            m_ImageHandler = imageHandler;
        }

        public Image StorageProviderIcon => Resources.Icon_GoogleDrive;

        public StorageType StorageType => StorageType.GoogleDrive;

        public string DisplayName => Resources.DisplayNameStorageGoogleDrive;

        public StorageSubType SubType => StorageSubType.GoogleDrive;

        /// <summary>
        /// Returns either an empty list or a list with a single controller.
        /// </summary>
        public async Task<IList<IStorageController>> ProvideStoragesAsync(object authentication)
        {
            IList<IStorageController> storages = new List<IStorageController>();
            StorageConfiguration storageConfiguration = await ProvideStorageConfigurationAsync(authentication);
            if (storageConfiguration is not null)
            {
                IStorageController storage = await StorageGoogleDriveController.CreateAsync(storageConfiguration, m_ImageHandler);
                storages.Add(storage);
            }

            return storages;
        }

        /// <summary>
        /// Any configuration for another storage type gives null.
        /// </summary>
        public async Task<IStorageController> ProvideStorageAsync(StorageConfiguration storageConfiguration)
        {
            if (storageConfiguration.StorageType == StorageType.GoogleDrive)
            {
                return await StorageGoogleDriveController.CreateAsync(storageConfiguration, m_ImageHandler);
            }

            return null;
        }

        /// <summary>
        /// This request uses a plain DriveService, not GoogleDriveService, so it has no retry loop.
        /// </summary>
        public async Task<StorageConfiguration> ProvideStorageConfigurationAsync(object acc)
        {
            StorageConfiguration storageConfiguration = null;
            if (acc is UserCredential userCredential == true)
            {
                try
                {
                    DriveService driveService = new DriveService(new BaseClientService.Initializer()
                    {
                        HttpClientInitializer = userCredential,
                    });
                    AboutResource.GetRequest request = driveService.About.Get();
                    request.Fields = "user";
                    Google.Apis.Drive.v3.Data.About test = await request.ExecuteAsync();

                    // The positional order matches ProvideStorageConfiguration in the controller.
                    // The display name fills the owner id that CanHandlePath compares against, and
                    // the email address fills the account name. Root path, initial path and name
                    // are left empty.
                    storageConfiguration = new StorageConfiguration(StorageType.GoogleDrive, StorageSubType.GoogleDrive, test.User.DisplayName, test.User.EmailAddress, string.Empty, string.Empty, string.Empty);
                }
                catch (Exception exception)
                {
                    m_Log.Value.Error($"Failed to provide a StorageConfiguration: {exception.Message.Trim()}");
                    // Every failure is logged and rethrown wrapped, with the original as the inner
                    // exception.
                    throw new ProvideStorageConfigurationException(StorageType.GoogleDrive, exception.Message, exception);
                }
            }

            return storageConfiguration;
        }
    }
}
