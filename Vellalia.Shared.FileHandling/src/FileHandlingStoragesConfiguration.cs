using System.Collections.Generic;
using Newtonsoft.Json;

namespace Vellalia.Shared.FileHandling
{
    /// <summary>
    /// The storages of a dialog and the one selected last, as the host keeps them between dialogs,
    /// for example serialized as JSON.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class FileHandlingStoragesConfiguration
    {
        [JsonConstructor]
        public FileHandlingStoragesConfiguration(IList<StorageConfiguration> storageConfigurations = null, int selectedStorageIndex = -1)
        {
            StorageConfigurations = storageConfigurations ?? new List<StorageConfiguration>();
            SelectedStorageIndex = selectedStorageIndex;
        }

        [JsonProperty]
        public IList<StorageConfiguration> StorageConfigurations { get; private set; }

        /// <summary>
        /// Index into StorageConfigurations; -1 when no storage was selected.
        /// </summary>
        [JsonProperty]
        public int SelectedStorageIndex { get; private set; }
    }
}
