/*
 * Registers extensions for tests without starting the platform. They come from extension
 * attributes read off types, or from id/point/configuration triples given directly. Each extension
 * refers back to the registry. BuildTransient resolves its implementation type and picks the
 * constructor with the most parameters that the registered services can satisfy. The configuration
 * reader turns each top-level element of the configuration XML into one object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Rules.Tests
{
    /// <summary>
    /// Does what the platform's extension registry (Ixvivex.Core.Runtime.Internal) does for these parts without starting the
    /// platform: holds the extensions that types declare by their extension attributes and
    /// those given as bundle XML would give them, builds implementations by constructor injection of
    /// the given services and reads configurations from each top-level element of the configuration XML.
    /// </summary>
    internal sealed class AttributeExtensionRegistry : IExtensionRegistry
    {
        /// <summary>
        /// Extensions in registration order; lookups scan this list, so duplicates are kept and the
        /// first one wins where only one is taken.
        /// </summary>
        private readonly List<IExtension> m_Extensions = new List<IExtension>();
        /// <summary>
        /// Candidates for constructor parameters, searched in insertion order; the first assignable
        /// instance is used.
        /// </summary>
        private readonly List<object> m_Services = new List<object>();

        public AttributeExtensionRegistry()
        {
            // The registry is the first service, so a constructor parameter typed as
            // IExtensionRegistry receives this instance.
            m_Services.Add(this);
        }

        public AttributeExtensionRegistry AddTypes(params Type[] types)
        {
            // Only attributes declared directly on each type are read (inherit false); a type with
            // several extension attributes adds one extension per attribute.
            foreach (var attribute in types.SelectMany(t => t.GetCustomAttributes(typeof(ExtensionAttribute), false)).Cast<ExtensionAttribute>())
            {
                // A missing implementation becomes an empty string, which makes HasImplementation
                // false.
                var implementation = attribute.Implementation == null ? string.Empty : Utils.GetImplementationName(attribute.Implementation);
                m_Extensions.Add(new Extension(this, attribute.Id, attribute.Point, implementation, attribute.Configuration));
            }
            return this;
        }

        /// <summary>
        /// Adds an extension with a configuration but no implementation.
        /// </summary>
        public AttributeExtensionRegistry AddConfiguration(string id, string point, string configuration)
        {
            m_Extensions.Add(new Extension(this, id, point, string.Empty, configuration));
            return this;
        }

        public AttributeExtensionRegistry AddService(object service)
        {
            m_Services.Add(service);
            return this;
        }

        public IExtension[] GetExtensions(string pointId)
        {
            // Returns a new array of the matching extensions in registration order, or an empty
            // array when the point has none.
            return m_Extensions.Where(e => e.Point == pointId).ToArray();
        }

        public IExtension GetExtension(string id)
        {
            // Single throws when no extension or more than one has the id; TryGetExtension instead
            // takes the first match or reports false.
            return m_Extensions.Single(e => e.Id == id);
        }

        public bool TryGetExtension(string id, out IExtension extension)
        {
            extension = m_Extensions.FirstOrDefault(e => e.Id == id);
            return extension != null;
        }

        /// <summary>
        /// Both extension-point lookups throw NotSupportedException.
        /// </summary>
        public IExtensionPoint GetExtensionPoint(string id)
        {
            throw new NotSupportedException();
        }

        public bool TryGetExtensionPoint(string id, out IExtensionPoint extensionPoint)
        {
            throw new NotSupportedException();
        }

        private object Build(string implementation)
        {
            // The type name must resolve; Type.GetType throws when it does not.
            var type = Type.GetType(implementation, true);
            // Public constructors are tried from most parameters to fewest. For example, with only
            // the registry as a service, a constructor taking (IExtensionRegistry, ILogProvider)
            // is skipped and a parameterless one is used. An empty parameter list always matches,
            // because All on an empty sequence is true.
            foreach (var constructor in type.GetConstructors().OrderByDescending(c => c.GetParameters().Length))
            {
                var arguments = constructor.GetParameters().Select(p => m_Services.FirstOrDefault(p.ParameterType.IsInstanceOfType)).ToArray();
                if (arguments.All(a => a != null))
                    return constructor.Invoke(arguments);
            }
            // Reached only when every public constructor has a parameter with no matching service,
            // or the type has no public constructor.
            throw new InvalidOperationException("No constructor of " + implementation + " can be satisfied.");
        }

        private sealed class Extension : IExtension
        {
            private readonly AttributeExtensionRegistry m_Registry;

            public Extension(AttributeExtensionRegistry registry, string id, string point, string implementation, string configuration)
            {
                m_Registry = registry;
                Id = id;
                Point = point;
                Implementation = implementation;
                Configuration = configuration;
            }

            public string Id { get; private set; }
            public string Name { get { return Id; } }
            public string Description { get { return string.Empty; } }
            public string Point { get; private set; }
            public string BundleId { get { return "test.bundle"; } }
            public string Implementation { get; private set; }
            public bool HasImplementation { get { return !string.IsNullOrEmpty(Implementation); } }
            public string Configuration { get; private set; }
            public bool HasConfiguration { get { return !string.IsNullOrEmpty(Configuration); } }

            public T BuildTransient<T>()
            {
                // Builds a new instance on each call; the cast throws when the built type is not a
                // T.
                return (T)m_Registry.Build(Implementation);
            }

            public T BuildConfigurationFromXml<T>() where T : IXmlSerializable, new()
            {
                // Throws when the configuration holds no element, because First has nothing to
                // take.
                return BuildConfigurationsFromXml<T>().First();
            }

            public T[] BuildConfigurationsFromXml<T>() where T : IXmlSerializable, new()
            {
                var result = new List<T>();
                // Fragment conformance allows several top-level elements with no single root.
                var settings = new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Fragment, IgnoreComments = true, IgnoreWhitespace = true };
                // A null Configuration throws ArgumentNullException from StringReader; an empty
                // one yields an empty array.
                using (var reader = XmlReader.Create(new StringReader(Configuration), settings))
                {
                    // Skips to the first element; the loop ends at end of input or at any node
                    // that is not an element.
                    reader.MoveToContent();
                    while (reader.NodeType == XmlNodeType.Element)
                    {
                        // ReadOuterXml consumes the whole element and moves the outer reader past
                        // it. A separate reader over that text gives ReadXml exactly one element.
                        using (var elementReader = XmlReader.Create(new StringReader(reader.ReadOuterXml()), settings))
                        {
                            var configuration = new T();
                            elementReader.MoveToContent();
                            configuration.ReadXml(elementReader);
                            // Configurations that are configuration elements are also handed this
                            // extension.
                            var element = configuration as IConfigurationElement;
                            if (element != null)
                                element.Configure(this);
                            result.Add(configuration);
                        }
                        reader.MoveToContent();
                    }
                }
                return result.ToArray();
            }
        }
    }
}
