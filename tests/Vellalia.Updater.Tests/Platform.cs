/*
 * Fixed implementations of the platform's product, extension, extension registry and preference
 * interfaces. The registry looks up whatever extensions a test adds to its list. Each extension
 * returns the object it was given instead of building one. The preference service serves a single
 * store that holds one updater settings object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Xml.Serialization;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Preference;

namespace Vellalia.Updater.Tests
{
    /// <summary>
    /// The few platform parts the updater service is built from: the product, the registry with
    /// the extensions of its points and its preference store.
    /// </summary>
    internal class TestProduct : IProduct
    {
        /// <summary>
        /// Properties returns this same dictionary, so values a test adds are seen by anything that
        /// reads the product's properties.
        /// </summary>
        private readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();

        public string Id { get { return "test"; } }
        public string Name { get { return "Umberto"; } }
        public string InternalName { get { return "Umberto"; } }
        public string CompanyName { get { return null; } }
        public string HomeUrl { get { return null; } }
        public string SupportEmailAddress { get { return null; } }
        public Icon Icon { get { return null; } }
        public ProductVersion Version { get { return null; } }
        public bool ShowSplashScreen { get { return false; } }
        public IDictionary<string, object> Properties { get { return m_Properties; } }
        public IPlatformConfiguration PlatformConfiguration { get { return null; } }
    }

    internal class TestExtension : IExtension
    {
        private readonly object m_Implementation;

        public TestExtension(string point, object implementation)
        {
            Point = point;
            m_Implementation = implementation;
        }

        /// <summary>
        /// The id comes from the point: point "p" gives "p.test". Two extensions for the same point
        /// therefore share an id, and a lookup of that id through the registry throws.
        /// </summary>
        public string Id { get { return Point + ".test"; } }
        public string Name { get { return Id; } }
        public string Description { get { return null; } }
        public string Point { get; private set; }
        public string BundleId { get { return "test"; } }
        /// <summary>
        /// This names the type of the object passed to the constructor; a null implementation makes
        /// this getter throw.
        /// </summary>
        public string Implementation { get { return m_Implementation.GetType().AssemblyQualifiedName; } }
        public bool HasImplementation { get { return true; } }
        public string Configuration { get { return null; } }
        public bool HasConfiguration { get { return false; } }

        public T BuildTransient<T>()
        {
            // Every call returns the same instance, cast to T, and the cast throws if that object
            // is not a T.
            return (T)m_Implementation;
        }

        public T BuildConfigurationFromXml<T>() where T : IXmlSerializable, new()
        {
            throw new NotSupportedException();
        }

        public T[] BuildConfigurationsFromXml<T>() where T : IXmlSerializable, new()
        {
            throw new NotSupportedException();
        }
    }

    internal class TestExtensionRegistry : IExtensionRegistry
    {
        /// <summary>
        /// Tests fill this list before using the registry; each lookup reads the list again.
        /// </summary>
        public readonly List<IExtension> Extensions = new List<IExtension>();

        public IExtension[] GetExtensions(string pointId)
        {
            return Extensions.Where(e => e.Point == pointId).ToArray();
        }

        public IExtension GetExtension(string id)
        {
            // Single throws when no extension has the id or when several do. TryGetExtension
            // returns false for a missing id but still throws on duplicates.
            return Extensions.Single(e => e.Id == id);
        }

        public bool TryGetExtension(string id, out IExtension extension)
        {
            extension = Extensions.SingleOrDefault(e => e.Id == id);
            return extension != null;
        }

        public IExtensionPoint GetExtensionPoint(string id)
        {
            throw new NotSupportedException();
        }

        public bool TryGetExtensionPoint(string id, out IExtensionPoint extensionPoint)
        {
            throw new NotSupportedException();
        }
    }

    internal class TestPreferenceService : IPreferenceService, IPreferenceStore
    {
        /// <summary>
        /// One settings object lives as long as the service and is handed out on every
        /// GetInnerPreferences call, so changes made through it persist even though Save does
        /// nothing.
        /// </summary>
        private readonly object m_Preferences = new UpdaterService.Settings();

        public string Id { get { return UpdaterService.Constants.PreferenceStoreId; } }

        public object GetInnerPreferences()
        {
            return m_Preferences;
        }

        public void Save()
        {
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Nothing in this class raises PropertyChanged.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public IPreferenceStore GetStore(string id)
        {
            // Only the updater's preference store id is answered, with this object. Any other id
            // gives null, and TryGetStore and HasStore follow the same rule.
            return id == Id ? this : null;
        }

        public bool TryGetStore(string id, out IPreferenceStore store)
        {
            store = GetStore(id);
            return store != null;
        }

        public bool HasStore(string id)
        {
            return id == Id;
        }

        public IPreferencePage[] GetRootPages()
        {
            return new IPreferencePage[0];
        }
    }
}
