/*
 * Bundle that wraps a plugin type and creates the plugin lazily. The first read of the name,
 * description, ids or configuration lists, or a call to Activate, instantiates the type with its
 * parameterless constructor and passes the bundle to the plugin's Configure, through which the
 * plugin adds extension points and extensions to the bundle's lists. The state starts as
 * Registered and becomes Active on Activate.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Ixvivex.Core.Runtime.Plugin;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Core.Runtime.Internal.Bundles
{
    #region PluginBundle

    internal class PluginBundle : IBundle, IPluginConfiguration
    {
        public PluginBundle([NotNull] Type pluginType, [NotNull] IProduct product)
        {
            if (pluginType == null)
            {
                throw new ArgumentNullException("pluginType");
            }
            if (product == null)
            {
                throw new ArgumentNullException("product");
            }

            m_PluginType = pluginType;
            Product = product;
            // Uri and Assembly come from the type alone, so they are available without creating
            // the plugin.
            State = BundleState.Registered;
            Uri = BundleUri.FromType(pluginType);
            Assembly = pluginType.Assembly;
        }

        public BundleUri Uri { get; }

        #region IPlugin

        public string Name
        {
            get
            {
                Initialize();
                return m_Plugin.Name;
            }
        }

        public string Description
        {
            get
            {
                Initialize();
                return m_Plugin.Description;
            }
        }

        #endregion

        #region IBundle

        public IEnumerable<IExtensionConfiguration> ExtensionConfigurations
        {
            get
            {
                Initialize();
                // Returns the live list, so additions made afterwards show through to callers
                // holding it.
                return m_Extensions;
            }
        }

        public IEnumerable<IExtensionPointConfiguration> ExtensionPointConfigurations
        {
            get
            {
                Initialize();
                return m_Points;
            }
        }

        public BundleState State { get; private set; }

        public Assembly Assembly { get; }

        public void Activate(Func<string, object> createInstanceFromTypeString)
        {
            Initialize();

            // State becomes Active only after initialization has run; Deactivate leaves it
            // unchanged.
            State = BundleState.Active;
        }

        public void Deactivate()
        {}

        /// <summary>
        /// Does not trigger initialization, so whatever the plugin adds in Configure is appended
        /// after entries added here beforehand.
        /// </summary>
        public void AddExtensionPointConfiguration(IExtensionPointConfiguration cfg)
        {
            m_Points.Add(cfg);
        }

        public void AddExtensionConfiguration(IExtensionConfiguration cfg)
        {
            m_Extensions.Add(cfg);
        }

        #endregion



        #region IPluginConfiguration

        public string PluginId
        {
            get
            {
                Initialize();
                return m_Plugin.Id;
            }
        }

        /// <summary>
        /// Writes to the same list as AddExtensionPointConfiguration, and neither checks for
        /// duplicates.
        /// </summary>
        public void AddPoint(IExtensionPointConfiguration point)
        {
            m_Points.Add(point);
        }

        public void AddExtension(IExtensionConfiguration extension)
        {
            m_Extensions.Add(extension);
        }

        #endregion

        public IProduct Product { get; }

        private void Initialize()
        {
            if (m_Initialized)
            {
                return;
            }

            // Set before the plugin is created, so a property read from inside Configure returns
            // at once instead of starting a second initialization.
            m_Initialized = true;
            m_Plugin = (IPlugin) Activator.CreateInstance(m_PluginType);
            m_Plugin.Configure(this);
        }

        private readonly Type m_PluginType;

        private readonly List<IExtensionConfiguration> m_Extensions = new List<IExtensionConfiguration>();

        private readonly List<IExtensionPointConfiguration> m_Points = new List<IExtensionPointConfiguration>();

        private bool m_Initialized;

        private IPlugin m_Plugin;

        #region IIdentifiable

        public string Id
        {
            get
            {
                Initialize();
                return m_Plugin.Id;
            }
        }

        #endregion
    }

    #endregion
}
