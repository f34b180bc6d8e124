/*
 * Start fills the registry in three passes: core points from the constants of Constants.Points,
 * then the points every bundle declares, then the extensions of every bundle. Points come before
 * extensions so each extension finds its declared point. The registry also builds for its
 * Extension objects: it creates implementations through the object builder service and reads
 * configuration XML into typed objects. The lookups depend on Start having run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using Ixvivex.Core.Runtime.Internal.Bundles;
using Ixvivex.Core.Runtime.Internal.Resources;

namespace Ixvivex.Core.Runtime.Internal
{
    /// <summary>
    /// Registers the extension points and extensions of the bundles that pass the extension and
    /// extension point filters. The core points (<see cref="Constants.Points"/>) are declared from the
    /// start; a point no bundle declares is made when its first extension comes. Of two extensions or
    /// points with one id the first is kept.
    /// </summary>
    internal sealed class ExtensionRegistry : IExtensionRegistry, IExtensionBuilder
    {
        private readonly ILog m_Log;
        private readonly BundleService m_BundleService;
        private readonly IObjectBuilderService m_ObjectBuilderService;
        private readonly IPlatformPluginsConfiguration m_Configuration;
        /// <summary>
        /// Keyed by id; holds the core points, the declared points and the points made implicitly
        /// for extensions.
        /// </summary>
        private readonly Dictionary<string, ExtensionPoint> m_Points = new Dictionary<string, ExtensionPoint>();
        private readonly Dictionary<string, IExtension> m_Extensions = new Dictionary<string, IExtension>();
        /// <summary>
        /// Lets AddExtensionPoint tell a bundle re-declaring a core point from a real duplicate.
        /// </summary>
        private readonly HashSet<string> m_CorePointIds = new HashSet<string>();

        public ExtensionRegistry(ILogProvider logProvider, Platform platform, BundleService bundleService, IObjectBuilderService objectBuilderService, IPlatformPluginsConfiguration configuration)
        {
            m_Log = logProvider.GetLogger(GetType());
            m_BundleService = bundleService;
            m_ObjectBuilderService = objectBuilderService;
            m_Configuration = configuration;
        }

        public void Start()
        {
            // IsLiteral keeps only const fields, so static readonly fields are skipped. Each
            // constant is read as a string id.
            foreach (FieldInfo field in typeof(Constants.Points).GetFields(BindingFlags.Public | BindingFlags.Static).Where(field => field.IsLiteral))
            {
                string id = (string)field.GetRawConstantValue();
                m_CorePointIds.Add(id);
                // Core points get the API bundle and the field name as their name. They are added
                // without going through the extension point filter.
                m_Points.Add(id, new ExtensionPoint(id, Constants.Bundles.API, field.Name, null));
            }

            foreach (IBundle bundle in m_BundleService.Bundles)
            {
                foreach (IExtensionPointConfiguration configuration in bundle.ExtensionPointConfigurations)
                {
                    AddExtensionPoint(configuration);
                }
            }

            // This loop starts only after every bundle's points are registered.
            foreach (IBundle bundle in m_BundleService.Bundles)
            {
                foreach (IExtensionConfiguration configuration in bundle.ExtensionConfigurations)
                {
                    AddExtension(configuration);
                }
            }
        }

        private void AddExtensionPoint(IExtensionPointConfiguration configuration)
        {
            // A point rejected by the filter is logged at info level. Its extensions are rejected
            // too, by the point check in AddExtension.
            if (!m_Configuration.ExtensionPointFilter.MeetsCriteria(configuration.Id))
            {
                m_Log.InfoFormat(CultureInfo.InvariantCulture, Messages.ExtensionPointExcludedInfo, configuration.Id);
                return;
            }

            ExtensionPoint existing;
            // The first point registered under an id is kept; later declarations are skipped.
            if (m_Points.TryGetValue(configuration.Id, out existing))
            {
                // A core point declared again by a bundle is no duplicate.
                if (!m_CorePointIds.Contains(configuration.Id))
                {
                    m_Log.WarnFormat(CultureInfo.InvariantCulture, Messages.ExtensionPointSkippedDueToDuplicateId, configuration.Id, configuration.BundleId, existing.BundleId);
                }
                return;
            }

            m_Points.Add(configuration.Id, new ExtensionPoint(configuration.Id, configuration.BundleId, configuration.Name, configuration.Description));
            m_Log.DebugFormat(CultureInfo.InvariantCulture, Messages.ExtensionPointAddedInfo, configuration.Id);
        }

        private void AddExtension(IExtensionConfiguration configuration)
        {
            // An extension is dropped when either its own id or its point's id fails a filter.
            if (!m_Configuration.ExtensionFilter.MeetsCriteria(configuration.Id)
                || !m_Configuration.ExtensionPointFilter.MeetsCriteria(configuration.PointId))
            {
                m_Log.InfoFormat(CultureInfo.InvariantCulture, Messages.ExtensionExcludedInfo, configuration.Id);
                return;
            }

            IExtension existing;
            // The first extension with an id wins; the later one is skipped with a warning naming
            // both bundles.
            if (m_Extensions.TryGetValue(configuration.Id, out existing))
            {
                m_Log.WarnFormat(CultureInfo.InvariantCulture, Messages.ExtensionSkippedDueToDuplicateId, configuration.Id, configuration.BundleId, existing.BundleId);
                return;
            }

            ExtensionPoint point;
            if (!m_Points.TryGetValue(configuration.PointId, out point))
            {
                // Reached only when no bundle declared the point. It takes this extension's bundle
                // id and uses its id as its name.
                point = new ExtensionPoint(configuration.PointId, configuration.BundleId, configuration.PointId, null);
                m_Points.Add(point.Id, point);
            }

            Extension extension = new Extension(configuration, this);
            // The extension goes into the id index and into its point's list, so both lookups see
            // it.
            m_Extensions.Add(extension.Id, extension);
            point.AddExtension(extension);
            m_Log.DebugFormat(CultureInfo.InvariantCulture, Messages.ExtensionAddedInfo, extension.Id, extension.Point);
        }

        #region IExtensionRegistry

        /// <summary>
        /// A point that is not registered has no extensions.
        /// </summary>
        public IExtension[] GetExtensions(string pointId)
        {
            ExtensionPoint point;
            // An unknown point gives an empty array rather than an exception; a known point gives
            // a copy.
            return m_Points.TryGetValue(pointId, out point) ? point.ExtensionArray : new IExtension[0];
        }

        public IExtension GetExtension(string id)
        {
            IExtension extension;
            if (!TryGetExtension(id, out extension))
            {
                throw new PlatformConfigurationException(string.Format(CultureInfo.InvariantCulture, "No extension with id '{0}' is registered.", id));
            }
            return extension;
        }

        public bool TryGetExtension(string id, out IExtension extension)
        {
            return m_Extensions.TryGetValue(id, out extension);
        }

        public IExtensionPoint GetExtensionPoint(string id)
        {
            IExtensionPoint point;
            if (!TryGetExtensionPoint(id, out point))
            {
                throw new PlatformConfigurationException(string.Format(CultureInfo.InvariantCulture, "No extension point with id '{0}' is registered.", id));
            }
            return point;
        }

        public bool TryGetExtensionPoint(string id, out IExtensionPoint extensionPoint)
        {
            ExtensionPoint point;
            bool found = m_Points.TryGetValue(id, out point);
            extensionPoint = point;
            return found;
        }

        #endregion

        #region IExtensionBuilder

        /// <summary>
        /// An implementation that wants its extension (IConfigurable&lt;IExtension&gt;) is given it.
        /// </summary>
        public T BuildTransient<T>(IExtension extension)
        {
            // Without an implementation type name there is nothing to build, so this throws.
            if (!extension.HasImplementation)
            {
                throw new PlatformConfigurationException(string.Format(CultureInfo.InvariantCulture, Messages.ExtensionWithoutImplementationFMT, extension.Id));
            }

            T instance = m_ObjectBuilderService.BuildTransient<T>(extension.Implementation);

            // Configure runs after the object builder has made the instance.
            IConfigurable<IExtension> configurable = instance as IConfigurable<IExtension>;
            if (configurable != null)
            {
                configurable.Configure(extension);
            }

            return instance;
        }

        public T BuildConfigurationFromXml<T>(IExtension extension) where T : IXmlSerializable, new()
        {
            T[] configurations = BuildConfigurationsFromXml<T>(extension);
            // No configuration or no top-level element throws. With several elements only the
            // first is returned.
            if (configurations.Length == 0)
            {
                throw new PlatformConfigurationException(string.Format(CultureInfo.InvariantCulture, Messages.InvalidXmlConfigurationInExtension, extension.Id));
            }
            return configurations[0];
        }

        /// <summary>
        /// Each top-level element of the configuration XML is read by a new T; a configuration
        /// element learns its declaring extension.
        /// </summary>
        public T[] BuildConfigurationsFromXml<T>(IExtension extension) where T : IXmlSerializable, new()
        {
            List<T> configurations = new List<T>();
            // An extension without configuration gives an empty array instead of an error.
            if (!extension.HasConfiguration)
            {
                return configurations.ToArray();
            }

            // Fragment conformance allows several top-level elements. With no resolver, references
            // to external resources are not loaded.
            XmlReaderSettings settings = new XmlReaderSettings
                                             {
                                                 ConformanceLevel = ConformanceLevel.Fragment,
                                                 IgnoreComments = true,
                                                 IgnoreWhitespace = true,
                                                 XmlResolver = null
                                             };
            try
            {
                using (XmlReader reader = XmlReader.Create(new StringReader(extension.Configuration), settings))
                {
                    // MoveToContent skips to the first element.
                    reader.MoveToContent();
                    while (reader.NodeType == XmlNodeType.Element)
                    {
                        // ReadOuterXml returns the whole element and moves the outer reader past
                        // it. Each T therefore reads from its own reader and cannot run into the
                        // next sibling.
                        string elementXml = reader.ReadOuterXml();
                        T configuration = new T();
                        using (XmlReader elementReader = XmlReader.Create(new StringReader(elementXml), settings))
                        {
                            elementReader.MoveToContent();
                            configuration.ReadXml(elementReader);
                        }

                        IConfigurationElement element = configuration as IConfigurationElement;
                        // A declaring extension already set by ReadXml is kept.
                        if (element != null && element.DeclaringExtension == null)
                        {
                            element.Configure(extension);
                        }

                        configurations.Add(configuration);
                        // Moves to the next sibling. The loop ends when the next content is not an
                        // element, for example at the end of input.
                        reader.MoveToContent();
                    }
                }
            }
            catch (XmlException exception)
            {
                // Only XmlException is wrapped with the extension id; other exceptions from
                // ReadXml propagate unchanged.
                throw new PlatformConfigurationException(string.Format(CultureInfo.InvariantCulture, Messages.InvalidXmlConfigurationInExtension, extension.Id), exception);
            }

            return configurations.ToArray();
        }

        #endregion
    }
}
