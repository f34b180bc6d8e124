/*
 * Holds a point's descriptive fields, fixed at construction, and its extensions in the order they
 * were added. Only the internal AddExtension adds to the list, and nothing removes from it.
 */
using System.Collections.Generic;

namespace Ixvivex.Core.Runtime.Internal
{
    /// <summary>
    /// A registered extension point with its extensions, in the order they were registered.
    /// </summary>
    internal sealed class ExtensionPoint : IExtensionPoint
    {
        private readonly List<IExtension> m_Extensions = new List<IExtension>();

        public ExtensionPoint(string id, string bundleId, string name, string description)
        {
            Id = id;
            BundleId = bundleId;
            Name = name;
            Description = description;
        }

        public string Id { get; private set; }

        public string BundleId { get; private set; }

        public string Name { get; private set; }

        public string Description { get; private set; }

        public IEnumerable<IExtension> Extensions
        {
            // Returns the live list itself, so later additions show through.
            get { return m_Extensions; }
        }

        internal IExtension[] ExtensionArray
        {
            // A fresh copy on each read, so callers cannot change the point's list through it.
            get { return m_Extensions.ToArray(); }
        }

        internal void AddExtension(IExtension extension)
        {
            m_Extensions.Add(extension);
        }

        public override string ToString()
        {
            return Id;
        }
    }
}
