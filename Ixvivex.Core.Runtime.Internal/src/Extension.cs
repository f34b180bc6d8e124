/*
 * Wraps one extension configuration, exposing its fields read-only. Every Build method forwards to
 * the builder and passes this extension, so all building and XML parsing happens in the builder.
 * The instance holds no state of its own beyond these two references.
 */
namespace Ixvivex.Core.Runtime.Internal
{
    /// <summary>
    /// A registered extension; building its implementation and configurations is left to the
    /// extension builder (the extension registry).
    /// </summary>
    internal sealed class Extension : IExtension
    {
        private readonly IExtensionConfiguration m_Configuration;
        private readonly IExtensionBuilder m_Builder;

        public Extension(IExtensionConfiguration configuration, IExtensionBuilder builder)
        {
            m_Configuration = configuration;
            m_Builder = builder;
        }

        public string Id
        {
            get { return m_Configuration.Id; }
        }

        public string Name
        {
            get { return m_Configuration.Name; }
        }

        public string Description
        {
            get { return m_Configuration.Description; }
        }

        public string Point
        {
            get { return m_Configuration.PointId; }
        }

        public string BundleId
        {
            get { return m_Configuration.BundleId; }
        }

        public string Implementation
        {
            get { return m_Configuration.Implementation; }
        }

        public bool HasImplementation
        {
            // Null and empty both count as no implementation, which makes the builder's
            // BuildTransient throw.
            get { return !string.IsNullOrEmpty(Implementation); }
        }

        public string Configuration
        {
            get { return m_Configuration.Configuration; }
        }

        public bool HasConfiguration
        {
            // Null and empty both count as no configuration, which makes
            // BuildConfigurationsFromXml return an empty array.
            get { return !string.IsNullOrEmpty(Configuration); }
        }

        public T BuildTransient<T>()
        {
            // Passing this lets the builder read the implementation and configure the built
            // instance with this extension.
            return m_Builder.BuildTransient<T>(this);
        }

        public T BuildConfigurationFromXml<T>() where T : System.Xml.Serialization.IXmlSerializable, new()
        {
            return m_Builder.BuildConfigurationFromXml<T>(this);
        }

        public T[] BuildConfigurationsFromXml<T>() where T : System.Xml.Serialization.IXmlSerializable, new()
        {
            return m_Builder.BuildConfigurationsFromXml<T>(this);
        }

        public override string ToString()
        {
            // Example: id "a.b" at point "c.d" prints as "a.b (c.d)".
            return string.Format("{0} ({1})", Id, Point);
        }
    }
}
