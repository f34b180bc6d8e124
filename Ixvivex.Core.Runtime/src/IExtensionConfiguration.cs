namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// The declaration of an extension in a bundle, before it is registered.
    /// </summary>
    public interface IExtensionConfiguration : IIdentifiable<string>
    {
        string BundleId { get; }

        string Name { get; }

        string Description { get; }

        string PointId { get; }

        /// <summary>
        /// Gets the assembly-qualified name of the implementation type (may be empty).
        /// </summary>
        string Implementation { get; }

        /// <summary>
        /// Gets the configuration XML (may be empty).
        /// </summary>
        string Configuration { get; }

        /// <summary>
        /// Gets the filter the extension is registered under (may be empty).
        /// </summary>
        string Filter { get; }
    }
}
