/*
 * Creates local-drive storage controllers, either from a folder path passed as the authentication
 * object or from a saved configuration.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Vellalia.Shared.FileHandling.Properties;

namespace Vellalia.Shared.FileHandling.Storages.LocalDrive
{ 
  internal class StorageProviderLocal : IStorageProvider
  {
    private readonly ImageHandler m_ImageHandler;

    /// <summary>
    /// The handler is kept and passed to every controller this provider creates.
    /// </summary>
    public StorageProviderLocal(ImageHandler imageHandler)
    {
      m_ImageHandler = imageHandler;
    }

    public System.Drawing.Image StorageProviderIcon => Resources.Icon_Local;

    public StorageType StorageType => StorageType.Local;

    public string DisplayName => Resources.DisplayNameStorageLocal;

    public StorageSubType SubType => StorageSubType.Local;

    public async Task<IList<IStorageController>> ProvideStoragesAsync(object authentication)
    {
      await Task.CompletedTask;  // to supress warning of missing await for an async call

      IList<IStorageController> storages = new List<IStorageController>();

      // Each call creates one controller, so the returned list always holds exactly one entry.
      StorageConfiguration storageConfiguration = ProvideStorageConfiguration(authentication);
      storages.Add(await StorageLocalController.Create(storageConfiguration, m_ImageHandler));

      return storages;
    }

    public async Task<IStorageController> ProvideStorageAsync(StorageConfiguration storageConfiguration)
    {
      await Task.CompletedTask;  // to supress warning of missing await for an async call

      // A configuration of any other storage type yields null instead of a controller.
      return storageConfiguration.StorageType == StorageType.Local
        ? await StorageLocalController.Create(storageConfiguration, m_ImageHandler)
        : null;
    }

    internal StorageConfiguration ProvideStorageConfiguration(object authentication)
    {
      // Only a string naming an existing directory becomes a configuration rooted there; anything
      // else, null included, gives null.
      return authentication is string rootPath && System.IO.Directory.Exists(rootPath)
        ? new StorageConfiguration(rootPath, "")
        : null;
    }
  }
}
