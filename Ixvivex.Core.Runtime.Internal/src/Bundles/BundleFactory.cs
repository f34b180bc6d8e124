/*
 * Turns one assembly into bundles. If the assembly is, or references, the runtime assembly, its
 * assembly-level and then type-level BundleBoundAttributes fill AssemblyBundles grouped by bundle
 * id, and each concrete IPlugin class gets its own PluginBundle. Then every manifest resource
 * ending in ".bundle.xml" is parsed and merged into the same per-id bundles. GetBundle is where
 * AssemblyBundles are made, so the list keeps first-creation order and one AssemblyBundle per id
 * across attributes and XML. Unreadable attributes, unloadable types and malformed XML resources
 * are logged and skipped.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using Ixvivex.Core.Runtime.Internal.Resources;
using Ixvivex.Core.Runtime.Plugin;

namespace Ixvivex.Core.Runtime.Internal.Bundles
{
    /// <summary>
    /// Makes the bundles an assembly declares: its extension attributes (on the assembly and on its
    /// types, read without inheritance) and its embedded bundle XML, grouped by bundle id, and one
    /// bundle per plug-in class.
    /// </summary>
    internal sealed class BundleFactory
    {
        public const string BundleXmlNamespace = "http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd";

        /// <summary>
        /// Every manifest resource whose name ends so is read as bundle XML.
        /// </summary>
        public const string BundleResourceSuffix = ".bundle.xml";

        private readonly ILog m_Log;
        /// <summary>
        /// Only handed on to each PluginBundle.
        /// </summary>
        private readonly Product m_Product;

        public BundleFactory(ILog log, Product product)
        {
            m_Log = log;
            m_Product = product;
        }

        public IEnumerable<IBundle> CreateBundles(Assembly assembly)
        {
            List<IBundle> bundles = new List<IBundle>();
            // Shared by attribute and XML reading so both fill the same AssemblyBundle for an id;
            // PluginBundles are not entered here.
            Dictionary<string, AssemblyBundle> bundlesById = new Dictionary<string, AssemblyBundle>();

            // Only an assembly built against the runtime can carry its attributes or plug-ins.
            if (ReferencesRuntime(assembly))
            {
                AddAttributes(assembly, assembly, null, bundles, bundlesById);

                foreach (Type type in GetTypes(assembly))
                {
                    AddAttributes(assembly, type, type, bundles, bundlesById);

                    // Interfaces and abstract classes are left out; only classes that can be
                    // instantiated become plug-in bundles.
                    if (typeof(IPlugin).IsAssignableFrom(type) && type.IsClass && !type.IsAbstract)
                    {
                        bundles.Add(new PluginBundle(type, m_Product));
                    }
                }
            }

            // Runs even when the assembly does not reference the runtime, so an assembly can
            // declare bundles by XML alone. The suffix match ignores case, e.g.
            // "App.Views.Bundle.XML" matches.
            foreach (string resourceName in assembly.GetManifestResourceNames()
                .Where(name => name.EndsWith(BundleResourceSuffix, StringComparison.OrdinalIgnoreCase)))
            {
                ReadBundleXml(assembly, resourceName, bundles, bundlesById);
            }

            return bundles;
        }

        private static bool ReferencesRuntime(Assembly assembly)
        {
            // Matches by simple name only, so a reference to any version of the runtime counts.
            AssemblyName runtime = typeof(ExtensionAttribute).Assembly.GetName();
            return assembly == typeof(ExtensionAttribute).Assembly
                   || assembly.GetReferencedAssemblies().Any(name => name.Name == runtime.Name);
        }

        /// <summary>
        /// Types that cannot be loaded (e.g. for a missing dependency) are left out.
        /// </summary>
        private IEnumerable<Type> GetTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException exception)
            {
                m_Log.DebugFormat(CultureInfo.InvariantCulture, "Some types of '{0}' could not be loaded ({1}).", assembly.FullName, exception.LoaderExceptions.FirstOrDefault());
                // Types holds null where a type failed to load; only the loaded ones are scanned.
                return exception.Types.Where(type => type != null);
            }
        }

        private static AssemblyBundle GetBundle(string bundleId, Assembly assembly, BundleUri uri, List<IBundle> bundles, Dictionary<string, AssemblyBundle> bundlesById)
        {
            AssemblyBundle bundle;
            // The first caller's assembly and uri stay; e.g. an id first seen on an attribute
            // keeps its Dynamic uri even if an XML resource later names the same id.
            if (!bundlesById.TryGetValue(bundleId, out bundle))
            {
                bundle = new AssemblyBundle(bundleId, assembly, uri);
                bundlesById.Add(bundleId, bundle);
                bundles.Add(bundle);
            }
            return bundle;
        }

        /// <summary>
        /// A plain [Extension] on a class without implementation type names that class.
        /// </summary>
        private void AddAttributes(Assembly assembly, ICustomAttributeProvider provider, Type declaringType, List<IBundle> bundles, Dictionary<string, AssemblyBundle> bundlesById)
        {
            object[] attributes;
            try
            {
                // Asking for the base type BundleBoundAttribute returns both extension point and
                // extension attributes; inherit false keeps a base class's attributes from
                // repeating on each derived type.
                attributes = provider.GetCustomAttributes(typeof(BundleBoundAttribute), false);
            }
            catch (Exception exception)
            {
                // Any failure here drops all attributes of this provider, not just one.
                m_Log.DebugFormat(CultureInfo.InvariantCulture, "Failed to read the attributes of '{0}' ({1}).", provider, exception.Message);
                return;
            }

            foreach (BundleBoundAttribute attribute in attributes)
            {
                // The uri is used only if this call creates the bundle.
                AssemblyBundle bundle = GetBundle(attribute.BundleId, assembly, new BundleUri(assembly.Location, string.Empty, BundleUriType.Dynamic), bundles, bundlesById);

                ExtensionPointAttribute pointAttribute = attribute as ExtensionPointAttribute;
                if (pointAttribute != null)
                {
                    bundle.AddExtensionPointConfiguration(new ExtensionPointConfiguration(pointAttribute.Id, pointAttribute.BundleId, pointAttribute.Name, pointAttribute.Description));
                    continue;
                }

                ExtensionAttribute extensionAttribute = attribute as ExtensionAttribute;
                if (extensionAttribute == null)
                {
                    // BundleBoundAttribute kinds other than these two are ignored.
                    continue;
                }

                // Only the exact ExtensionAttribute type on a type qualifies; subclasses, and
                // attributes on the assembly where declaringType is null, keep their own
                // Implementation.
                if (extensionAttribute.Implementation == null && declaringType != null && extensionAttribute.GetType() == typeof(ExtensionAttribute))
                {
                    extensionAttribute.Implementation = declaringType;
                }

                try
                {
                    bundle.AddExtensionConfiguration(new ExtensionConfiguration(extensionAttribute));
                }
                catch (Exception exception)
                {
                    // An attribute whose configuration cannot be made costs only its extension.
                    m_Log.Error(string.Format(CultureInfo.InvariantCulture, Messages.InvalidXmlConfigurationInExtension, extensionAttribute.Id), exception);
                }
            }
        }

        /// <summary>
        /// Reads &lt;bundle id="..."&gt; with &lt;extensionPoint id name description/&gt; and
        /// &lt;extension id point implementation name description&gt; elements; the child elements of
        /// an extension are its configuration XML.
        /// </summary>
        private void ReadBundleXml(Assembly assembly, string resourceName, List<IBundle> bundles, Dictionary<string, AssemblyBundle> bundlesById)
        {
            // With no resolver, loading does not fetch DTDs or external entities the resource
            // refers to.
            XmlDocument document = new XmlDocument { XmlResolver = null };
            try
            {
                using (Stream stream = assembly.GetManifestResourceStream(resourceName))
                {
                    document.Load(stream);
                }
            }
            catch (XmlException exception)
            {
                m_Log.Error(string.Format(CultureInfo.InvariantCulture, Messages.FailedToLoadBundleFromResource, resourceName, assembly.FullName), exception);
                return;
            }

            XmlElement root = document.DocumentElement;
            string bundleId = root.GetAttribute("id");
            AssemblyBundle bundle = GetBundle(bundleId, assembly, BundleUri.FromAssemblyResource(assembly, resourceName), bundles, bundlesById);
            // Name and description are set only when present, so one resource does not blank
            // values another set for the same id.
            if (root.HasAttribute("name"))
            {
                bundle.Name = root.GetAttribute("name");
            }
            if (root.HasAttribute("description"))
            {
                bundle.Description = root.GetAttribute("description");
            }

            // Duplicates are checked only within this resource; the same id from attributes or
            // another resource is added again.
            HashSet<string> pointIds = new HashSet<string>();
            HashSet<string> extensionIds = new HashSet<string>();
            // Only direct element children are read; other element names are ignored, and since
            // only LocalName is compared, the namespace is not checked.
            foreach (XmlElement element in root.ChildNodes.OfType<XmlElement>())
            {
                string id = element.GetAttribute("id");
                if (element.LocalName == "extensionPoint")
                {
                    // The first occurrence wins; later ones are logged and skipped.
                    if (!pointIds.Add(id))
                    {
                        m_Log.WarnFormat(CultureInfo.InvariantCulture, Messages.DoReadXmlDuplicateExtensionPointFMT, bundleId, id);
                        continue;
                    }
                    bundle.AddExtensionPointConfiguration(new ExtensionPointConfiguration(id, bundleId, GetAttributeOrNull(element, "name"), GetAttributeOrNull(element, "description")));
                }
                else if (element.LocalName == "extension")
                {
                    if (!extensionIds.Add(id))
                    {
                        m_Log.WarnFormat(CultureInfo.InvariantCulture, Messages.DoReadXmlDuplicateExtensionFMT, bundleId, id);
                        continue;
                    }
                    // The extension's configuration is the concatenated OuterXml of its child
                    // elements; text or comments placed directly inside the extension element are
                    // dropped.
                    StringBuilder configuration = new StringBuilder();
                    foreach (XmlElement child in element.ChildNodes.OfType<XmlElement>())
                    {
                        configuration.Append(child.OuterXml);
                    }
                    // point goes through GetAttribute and so becomes an empty string when absent,
                    // while the other optional attributes become null.
                    bundle.AddExtensionConfiguration(new ExtensionConfiguration(id, bundleId, GetAttributeOrNull(element, "name"), GetAttributeOrNull(element, "description"),
                                                                                element.GetAttribute("point"), GetAttributeOrNull(element, "implementation"), GetAttributeOrNull(element, "filter"))
                                                         {
                                                             Configuration = configuration.ToString()
                                                         });
                }
            }
        }

        private static string GetAttributeOrNull(XmlElement element, string name)
        {
            // Tells an absent attribute, null, from one written empty, an empty string.
            return element.HasAttribute(name) ? element.GetAttribute(name) : null;
        }
    }
}
