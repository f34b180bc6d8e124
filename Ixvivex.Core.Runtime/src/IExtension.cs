using System.Xml.Serialization;

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// An extension contributed by a bundle to an extension point: an implementation type and/or a
    /// configuration XML.
    /// </summary>
    public interface IExtension : IRuntimePart, IIdentifiable<string>
    {
        string Name { get; }

        string Description { get; }

        /// <summary>
        /// Gets the id of the extension point.
        /// </summary>
        string Point { get; }

        string BundleId { get; }

        /// <summary>
        /// Gets the assembly-qualified name of the implementation type (may be empty).
        /// </summary>
        string Implementation { get; }

        bool HasImplementation { get; }

        /// <summary>
        /// Gets the configuration XML of the extension (may be empty).
        /// </summary>
        string Configuration { get; }

        bool HasConfiguration { get; }

        /// <summary>
        /// Builds a new instance of the implementation.
        /// </summary>
        T BuildTransient<T>();

        /// <summary>
        /// Builds the configuration read from the (single element of the) configuration XML.
        /// </summary>
        T BuildConfigurationFromXml<T>() where T : IXmlSerializable, new();

        /// <summary>
        /// Builds one configuration per element of the configuration XML.
        /// </summary>
        T[] BuildConfigurationsFromXml<T>() where T : IXmlSerializable, new();
    }
}
