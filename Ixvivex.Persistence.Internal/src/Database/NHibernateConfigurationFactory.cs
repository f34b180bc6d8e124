/*
 * Builds an NHibernate configuration from an authentication in two steps. First its additional
 * properties are set, then the mapping XML of the needed assemblies is added. The assembly names
 * come from extensions of the domain registry point whose configuration's root element is the
 * consumer element. Each named assembly is loaded, and each of its mapping resources is read,
 * parsed for its sort key and added as raw text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using Ixvivex.Core.Runtime;

namespace Ixvivex.Persistence.Internal.Database
{
    /// <summary>
    /// Builds the NHibernate configuration of a store: the properties of its authentication (driver,
    /// dialect, connection string) and the hibernate-mapping resources of every assembly a store
    /// consumer requires. Consumers are the extensions of the store point whose configuration is an
    /// nhibernateStoreConsumer element.
    /// </summary>
    [Component(typeof(INHibernateConfigurationFactory), typeof(NHibernateConfigurationFactory),
        PersistenceInternalConstants.NHibernateConfigurationFactoryExtensionId, PersistenceInternalConstants.BundleId)]
    internal class NHibernateConfigurationFactory : INHibernateConfigurationFactory
    {
        private const string MappingResourceSuffix = ".hbm.xml";

        private readonly IExtensionRegistry m_ExtensionRegistry;

        public NHibernateConfigurationFactory(IExtensionRegistry extensionRegistry)
        {
            if (extensionRegistry == null)
            {
                throw new ArgumentNullException("extensionRegistry");
            }

            m_ExtensionRegistry = extensionRegistry;
        }

        public NHibernate.Cfg.Configuration CreateConfiguration(Authentication authentication)
        {
            if (authentication == null)
            {
                throw new ArgumentNullException("authentication");
            }

            var configuration = new NHibernate.Cfg.Configuration();
            configuration.SetProperties(authentication.AdditionalProperties);

            // Classes go before the subclasses that extend them; OrderBy keeps the order of the
            // resources otherwise.
            foreach (NHibernateMapping mapping in GetRequiredMappingAssemblies().SelectMany(ReadMappings).OrderBy(mapping => mapping.Subclass))
            {
                // AddXmlString gets the text exactly as read from the resource; the parsed
                // NHibernateMapping only supplies the sort key.
                configuration.AddXmlString(mapping.Xml);
            }

            return configuration;
        }

        /// <summary>
        /// The assembly names the consumers require, each once, in the order they are first named.
        /// </summary>
        private IEnumerable<string> GetRequiredMappingAssemblies()
        {
            // A list keeps the order in which names are first seen. For example, consumers naming
            // A,B and then B,C give A,B,C.
            var assemblies = new List<string>();

            foreach (IExtension extension in m_ExtensionRegistry.GetExtensions(Constants.Points.DomainRegistryPointId))
            {
                if (!IsConsumerConfiguration(extension))
                {
                    continue;
                }

                foreach (NHibernateStoreConsumerConfiguration consumer in extension.BuildConfigurationsFromXml<NHibernateStoreConsumerConfiguration>())
                {
                    // The predicate runs lazily for each name just before it is yielded, so it
                    // sees names added earlier in this loop; a consumer naming B twice adds it
                    // once.
                    foreach (string assembly in consumer.RequiredMappings.Where(assembly => !assemblies.Contains(assembly)))
                    {
                        assemblies.Add(assembly);
                    }
                }
            }

            return assemblies;
        }

        private static bool IsConsumerConfiguration(IExtension extension)
        {
            // Extensions without configuration are skipped before any XML parsing is tried.
            if (!extension.HasConfiguration)
            {
                return false;
            }

            // Fragment conformance accepts configuration text that is not a complete document.
            // MoveToContent skips comments and whitespace, so only the first element's local name
            // decides, whatever its prefix or namespace.
            var settings = new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Fragment, IgnoreComments = true, IgnoreWhitespace = true };
            using (XmlReader reader = XmlReader.Create(new StringReader(extension.Configuration), settings))
            {
                return reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == NHibernateStoreConsumerConfiguration.XmlElementName;
            }
        }

        private static IEnumerable<NHibernateMapping> ReadMappings(string assemblyName)
        {
            // Being an iterator, this runs only when OrderBy in CreateConfiguration enumerates it.
            // OrderBy buffers every mapping, so all assemblies are loaded and parsed before the
            // first AddXmlString. A failing Load throws out of CreateConfiguration.
            Assembly assembly = Assembly.Load(assemblyName);

            // The suffix test ignores case, so a resource ending in .HBM.XML is read as well.
            foreach (string resourceName in assembly.GetManifestResourceNames().Where(name => name.EndsWith(MappingResourceSuffix, StringComparison.OrdinalIgnoreCase)))
            {
                string xml;
                using (var reader = new StreamReader(assembly.GetManifestResourceStream(resourceName)))
                {
                    xml = reader.ReadToEnd();
                }

                var mapping = new NHibernateMapping();
                // The text is parsed from a fresh reader over the kept string, because the
                // resource stream has already been read to the end.
                using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
                {
                    mapping.ReadXml(reader);
                }

                mapping.Xml = xml;
                yield return mapping;
            }
        }
    }
}
