using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Ixvivex.Core.Runtime.Internal.Resources;

namespace Ixvivex.Core.Runtime.Internal.Bundles
{
    /// <summary>
    /// Loads the given assembly files and collects the bundles they declare. Files that are no
    /// .NET assembly are skipped, an assembly found twice is scanned once, and of two bundles with
    /// one id the first is kept.
    /// </summary>
    internal sealed class BundleScanner : IBundleScanner
    {
        private readonly ILog m_Log;
        private readonly BundleFactory m_BundleFactory;

        public BundleScanner(ILog log, BundleFactory bundleFactory, Product product)
        {
            m_Log = log;
            m_BundleFactory = bundleFactory;
        }

        public IReadOnlyCollection<IBundle> Scan(IEnumerable<string> filenames)
        {
            List<IBundle> bundles = new List<IBundle>();
            Dictionary<string, IBundle> bundlesById = new Dictionary<string, IBundle>();
            HashSet<string> scannedAssemblies = new HashSet<string>();

            foreach (string filename in filenames)
            {
                Assembly assembly;
                if (!TryLoad(filename, out assembly) || !scannedAssemblies.Add(assembly.FullName))
                {
                    continue;
                }

                foreach (IBundle bundle in m_BundleFactory.CreateBundles(assembly))
                {
                    IBundle existing;
                    if (bundlesById.TryGetValue(bundle.Id, out existing))
                    {
                        m_Log.WarnFormat(CultureInfo.InvariantCulture, Messages.BundleSkippedDueToDuplicateId, bundle.Id, bundle.Uri.BaseLocation, existing.Uri.BaseLocation);
                        continue;
                    }
                    bundlesById.Add(bundle.Id, bundle);
                    bundles.Add(bundle);
                }
            }

            return bundles;
        }

        /// <summary>
        /// An assembly in the program's folder is loaded by name, so it is the same one the program
        /// references; one elsewhere is loaded from its file.
        /// </summary>
        private bool TryLoad(string filename, out Assembly assembly)
        {
            assembly = null;
            try
            {
                AssemblyName name = AssemblyName.GetAssemblyName(filename);
                try
                {
                    assembly = Assembly.Load(name);
                }
                catch (FileNotFoundException)
                {
                    assembly = Assembly.LoadFrom(filename);
                }
                return true;
            }
            catch (BadImageFormatException)
            {
                m_Log.DebugFormat(CultureInfo.InvariantCulture, Messages.SkippingAssemblyDueToBadImageFormat, filename);
            }
            catch (Exception exception)
            {
                m_Log.Warn(string.Format(CultureInfo.InvariantCulture, Messages.FailedToCreateBundle, filename), exception);
            }
            return false;
        }
    }
}
