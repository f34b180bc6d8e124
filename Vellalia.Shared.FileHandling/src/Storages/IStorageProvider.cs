/*
 * Describes a storage backend by its icon, type, subtype and display name. It creates controllers
 * in two ways: a list from an untyped authentication object, or a single controller from a stored
 * configuration.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using Vellalia.Shared.FileHandling.Properties;

namespace Vellalia.Shared.FileHandling.Storages {

    public interface IStorageProvider {

        Image StorageProviderIcon { get; }

        StorageType StorageType { get; }


        string DisplayName { get; }

        StorageSubType SubType { get; }

        [Obsolete]
        Task<IList<IStorageController>> ProvideStoragesAsync(object authentication);

        Task<IStorageController> ProvideStorageAsync(StorageConfiguration storageConfiguration);
    }
}
