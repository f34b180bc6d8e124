using System;
using System.Collections.Generic;
using System.Reflection;

namespace Ixvivex.Core.Runtime.Internal.Bundles
{
    /// <summary>
    /// A bundle declared by an assembly: the extension points and extensions its attributes and
    /// embedded bundle XML give for one bundle id.
    /// </summary>
    internal sealed class AssemblyBundle : IBundle
    {
        private readonly List<IExtensionConfiguration> m_Extensions = new List<IExtensionConfiguration>();
        private readonly List<IExtensionPointConfiguration> m_Points = new List<IExtensionPointConfiguration>();
        private string m_Name;

        public AssemblyBundle(string id, Assembly assembly, BundleUri uri)
        {
            Id = id;
            Assembly = assembly;
            Uri = uri;
            State = BundleState.Registered;
        }

        public string Id { get; private set; }

        public BundleUri Uri { get; private set; }

        /// <summary>
        /// The bundle XML may name the bundle; otherwise the name is the id.
        /// </summary>
        public string Name
        {
            get { return m_Name ?? Id; }
            set { m_Name = value; }
        }

        public string Description { get; set; }

        public IEnumerable<IExtensionConfiguration> ExtensionConfigurations
        {
            get { return m_Extensions; }
        }

        public IEnumerable<IExtensionPointConfiguration> ExtensionPointConfigurations
        {
            get { return m_Points; }
        }

        public BundleState State { get; private set; }

        public Assembly Assembly { get; private set; }

        /// <summary>
        /// An assembly bundle has no activator to build; activating only changes its state.
        /// </summary>
        public void Activate(Func<string, object> createInstanceFromTypeString)
        {
            State = BundleState.Active;
        }

        public void Deactivate()
        {
            State = BundleState.Registered;
        }

        public void AddExtensionPointConfiguration(IExtensionPointConfiguration cfg)
        {
            m_Points.Add(cfg);
        }

        public void AddExtensionConfiguration(IExtensionConfiguration cfg)
        {
            m_Extensions.Add(cfg);
        }

        public override string ToString()
        {
            return string.Format("{0} ({1})", Id, Assembly.GetName().Name);
        }
    }
}
