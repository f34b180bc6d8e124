/*
 * Builds the bundle list at Start: it lists assembly files under each configured bundle path,
 * removes duplicate paths, keeps the files the assembly filter accepts by file name, hands them to
 * BundleScanner and keeps the bundles whose id passes the bundle filter. Kept bundles stay in scan
 * order in m_Bundles and by id in m_BundlesById. Every lookup and ActivateBundles reads these two
 * collections, so Start has to run before them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Ixvivex.Core.Runtime.Internal.Resources;
using Ixvivex.Core.Utilities.IO;

namespace Ixvivex.Core.Runtime.Internal.Bundles
{
    /// <summary>
    /// Finds the assemblies in the bundle paths, has them scanned and keeps the bundles that pass
    /// the assembly and bundle filters.
    /// </summary>
    internal sealed class BundleService : IBundleService, IBundleRegistry
    {
        private static readonly string[] AssemblyFileEndings = { ".DLL", ".EXE" };

        private readonly ILog m_Log;
        private readonly Product m_Product;
        private readonly IFileSystem m_FileSystem;
        private readonly BundleScanner m_BundleScanner;
        private readonly List<IBundle> m_Bundles = new List<IBundle>();
        private readonly Dictionary<string, IBundle> m_BundlesById = new Dictionary<string, IBundle>();

        public BundleService(ILogProvider logProvider, Platform platform, Product product, IFileSystem fileSystem, BundleScanner bundleScanner)
        {
            m_Log = logProvider.GetLogger(GetType());
            m_Product = product;
            m_FileSystem = fileSystem;
            m_BundleScanner = bundleScanner;
        }

        public void Start()
        {
            IPlatformPluginsConfiguration configuration = m_Product.PlatformConfiguration.Plugins;

            // Each path's Recurse flag decides whether its subfolders are searched.
            IEnumerable<string> filenames = configuration.BundlePaths
                .SelectMany(path => m_FileSystem.GetFilesWithEndings(path.Path, path.Recurse, false, AssemblyFileEndings))
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .Where(filename => configuration.AssemblyFilter.MeetsCriteria(Path.GetFileName(filename)))
                .ToList();

            foreach (IBundle bundle in m_BundleScanner.Scan(filenames))
            {
                // Excluded bundles are logged and are never activated or found by lookups.
                if (!configuration.BundleFilter.MeetsCriteria(bundle.Id))
                {
                    m_Log.InfoFormat(CultureInfo.InvariantCulture, Messages.BundleExcludedInfo, bundle.Id, bundle.Uri.BaseLocation);
                    continue;
                }

                m_Bundles.Add(bundle);
                // BundleScanner keeps one bundle per id, so this Add meets no duplicate within one
                // scan.
                m_BundlesById.Add(bundle.Id, bundle);
                m_Log.InfoFormat(CultureInfo.InvariantCulture, Messages.BundleAddedInfo, bundle.Id, bundle.Uri.BaseLocation);
            }
        }

        /// <summary>
        /// Bundles build what they need through the object builder, from type names.
        /// </summary>
        public void ActivateBundles(IObjectBuilderService objectBuilderService)
        {
            foreach (IBundle bundle in m_Bundles)
            {
                // Each type name a bundle asks for is built as a transient through the object
                // builder; bundles activate in scan order.
                bundle.Activate(typeName => objectBuilderService.BuildTransient<object>(typeName));
            }
        }

        public IEnumerable<IBundle> Bundles
        {
            get { return m_Bundles; }
        }

        public IBundle GetBundle(string bundleId)
        {
            IBundle bundle;
            if (!TryGetBundle(bundleId, out bundle))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "No bundle with id '{0}'.", bundleId), "bundleId");
            }
            return bundle;
        }

        public bool TryGetBundle(string bundleId, out IBundle bundle)
        {
            return m_BundlesById.TryGetValue(bundleId, out bundle);
        }

        public bool TryGetBundleForExtension(string extensionId, out IBundle bundle)
        {
            // The first bundle in scan order that declares the extension; false if none does.
            bundle = m_Bundles.FirstOrDefault(candidate => candidate.ExtensionConfigurations.Any(extension => extension.Id == extensionId));
            return bundle != null;
        }

        public IExtensionPointConfiguration GetExtensionPointConfiguration(string extensionPointId)
        {
            // When several bundles declare one id, the first in scan order wins; a missing id
            // throws ArgumentException instead of returning null.
            IExtensionPointConfiguration configuration = m_Bundles.SelectMany(bundle => bundle.ExtensionPointConfigurations).FirstOrDefault(point => point.Id == extensionPointId);
            if (configuration == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, Messages.TryGetExtensionPointConfigurationFailedFMT, extensionPointId), "extensionPointId");
            }
            return configuration;
        }

        public IExtensionConfiguration GetExtensionConfiguration(string extensionId)
        {
            // Same rule as for extension points: first match in scan order, ArgumentException when
            // there is none.
            IExtensionConfiguration configuration = m_Bundles.SelectMany(bundle => bundle.ExtensionConfigurations).FirstOrDefault(extension => extension.Id == extensionId);
            if (configuration == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, Messages.GetExtensionConfigurationFailedFMT, extensionId), "extensionId");
            }
            return configuration;
        }
    }
}
