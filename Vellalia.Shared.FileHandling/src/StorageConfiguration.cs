/*
 * Describes one storage the file dialog can offer, as immutable data for Json.NET. Because of
 * OptIn, only members marked JsonProperty are serialized, and the two enums are written as their
 * names. Deserialization goes through the JsonConstructor.
 */
using Vellalia.Shared.FileHandling.Storages;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Vellalia.Shared.FileHandling
{
    [JsonObject(MemberSerialization.OptIn)]
    public class StorageConfiguration
    {
        [JsonConstructor]
        public StorageConfiguration(StorageType type, StorageSubType subtype, string ownerId, string ownerAccountName, string rootPath,
            string initialPath, string name = "")
        {
            StorageType = type;
            SubType = subtype;
            OwnerId = ownerId;
            OwnerAccountName = ownerAccountName;
            RootPath = rootPath;
            InitialPath = initialPath;
            Name = name;
        }

        /// <summary>
        /// Shortcut for a local folder: the path is used as both root and initial path, and the
        /// owner fields are empty strings.
        /// </summary>
        public StorageConfiguration(string localPath, string name = "") : this(StorageType.Local,
            StorageSubType.Local, string.Empty, string.Empty, localPath, localPath, name)
        {
        }

        [JsonProperty]
        public string OwnerId { get; private set; }

        [JsonProperty]
        public string OwnerAccountName { get; private set; }

        [JsonProperty]
        public string RootPath { get; private set; }

        [JsonProperty]
        public string InitialPath { get; private set; }

        [JsonProperty]
        [JsonConverter(typeof(StringEnumConverter))]
        public StorageType StorageType { get; private set; }

        [JsonProperty]
        [JsonConverter(typeof(StringEnumConverter))]
        public StorageSubType SubType { get; private set; }

        [JsonProperty]
        public string Name { get; private set; }
    }
}
