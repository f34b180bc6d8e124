using System;
using System.Collections.Generic;
using System.Globalization;

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// Fetches the configurations contributed to an extension point, keyed by their ids.
    /// </summary>
    /// <typeparam name="T">The configuration type, read from each extension's configuration XML.</typeparam>
    public class ConfigurationSupplier<T> where T : IConfigurationElement, new()
    {
        private readonly IExtensionRegistry m_ExtensionRegistry;
        private readonly List<T> m_ElementsWithoutId = new List<T>();
        private readonly List<T> m_NonUniqueElements = new List<T>();
        private IDictionary<string, T> m_Configurations = new Dictionary<string, T>();

        public ConfigurationSupplier(IExtensionRegistry extensionRegistry)
        {
            if (extensionRegistry == null)
                throw new ArgumentNullException("extensionRegistry");

            m_ExtensionRegistry = extensionRegistry;
            EnsureUniqueId = true;
        }

        /// <summary>
        /// Gets or sets whether configurations without an id are accepted (collected in
        /// <see cref="ElementsWithoutId"/>); otherwise they fail the fetch.
        /// </summary>
        public bool AllowElementsWithoutId { get; set; }

        /// <summary>
        /// Gets or sets whether an id may occur only once (default); otherwise all configurations with an id
        /// are collected in <see cref="NonUniqueElements"/> and the first of each id is returned.
        /// </summary>
        public bool EnsureUniqueId { get; set; }

        /// <summary>
        /// Gets the configurations without id of the last fetch.
        /// </summary>
        public IList<T> ElementsWithoutId
        {
            get { return m_ElementsWithoutId; }
        }

        /// <summary>
        /// Gets the configurations with id of the last fetch, when ids need not be unique.
        /// </summary>
        public IList<T> NonUniqueElements
        {
            get { return m_NonUniqueElements; }
        }

        /// <summary>
        /// Gets the configurations of the last fetch, keyed by their ids.
        /// </summary>
        public IDictionary<string, T> Configurations
        {
            get { return m_Configurations; }
        }

        /// <summary>
        /// Reads the configurations of all extensions of a point.
        /// </summary>
        /// <exception cref="PlatformConfigurationException">A configuration has no id (and none is allowed) or
        /// an id occurs twice (and ids must be unique).</exception>
        public IDictionary<string, T> Fetch(string extensionPointId)
        {
            m_ElementsWithoutId.Clear();
            m_NonUniqueElements.Clear();
            var result = new Dictionary<string, T>();

            foreach (IExtension extension in m_ExtensionRegistry.GetExtensions(extensionPointId))
            {
                foreach (T element in extension.BuildConfigurationsFromXml<T>())
                {
                    if (element.DeclaringExtension == null)
                        element.Configure(extension);

                    if (string.IsNullOrEmpty(element.Id))
                    {
                        if (!AllowElementsWithoutId)
                            throw new PlatformConfigurationException(string.Format(CultureInfo.InvariantCulture,
                                "A configuration of extension '{0}' (point '{1}') has no id.", extension.Id, extensionPointId));

                        m_ElementsWithoutId.Add(element);
                    }
                    else if (EnsureUniqueId)
                    {
                        if (result.ContainsKey(element.Id))
                            throw new PlatformConfigurationException(string.Format(CultureInfo.InvariantCulture,
                                "The configuration id '{0}' occurs twice at point '{1}' (extension '{2}').", element.Id, extensionPointId, extension.Id));

                        result.Add(element.Id, element);
                    }
                    else
                    {
                        m_NonUniqueElements.Add(element);
                        if (!result.ContainsKey(element.Id))
                            result.Add(element.Id, element);
                    }
                }
            }

            m_Configurations = result;
            return result;
        }
    }
}
