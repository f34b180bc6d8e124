namespace Ixvivex.Core.Runtime.Internal.Bundles
{
    /// <summary>
    /// The declaration of an extension point, from an [ExtensionPoint] attribute or bundle XML.
    /// </summary>
    internal sealed class ExtensionPointConfiguration : IExtensionPointConfiguration
    {
        public ExtensionPointConfiguration(string id, string bundleId, string name, string description)
        {
            Id = id;
            BundleId = bundleId;
            Name = name;
            Description = description;
        }

        public string Id { get; private set; }

        public string BundleId { get; private set; }

        public string Name { get; private set; }

        public string Description { get; private set; }

        public override string ToString()
        {
            return Id;
        }
    }
}
