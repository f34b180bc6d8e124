namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// The declaration of an extension point in a bundle, before it is registered.
    /// </summary>
    public interface IExtensionPointConfiguration : IIdentifiable<string>
    {
        string BundleId { get; }

        string Name { get; }

        string Description { get; }
    }
}
