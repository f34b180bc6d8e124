using System;
using System.Diagnostics.CodeAnalysis;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;

namespace Ixvivex.UI.UA.Help
{
    /// <summary>
    /// Defines an <see cref="IHelpContextActivator"/> extension.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Interface,
        AllowMultiple = true,
        Inherited = false)]
    [BaseTypeRequired(typeof(IHelpContextActivator))]
    public sealed class HelpProviderAttribute : ExtensionAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HelpProviderAttribute"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="bundleId">The bundle id to be associated with this <see cref="IHelpContextActivator"/> instance.</param>
        /// <param name="implementation">The implementation.</param>
        /// <exception cref="ArgumentNullException"><paramref name="implementation"/> is null.</exception>
        public HelpProviderAttribute(string id, string bundleId, Type implementation)
            : base(id, bundleId, "ixvivex.ui.ua.help.helpProviders", implementation)
        {
        }

        /// <summary>
        /// Gets the XML configuration for <see cref="IHelpContextActivator"/>.
        /// </summary>
        public override string Configuration
        {
            get
            {
                // Generated only while no configuration is set. An explicitly set value is kept.
                // Implementation must not be null, because its AssemblyQualifiedName is used.
                if (String.IsNullOrEmpty(base.Configuration))
                {
                    base.Configuration = GetConfigurationXml();
                }
                return base.Configuration;
            }
            set { base.Configuration = value; }
        }

        private string GetConfigurationXml()
        {
            // Example: id "x" gives <helpProvider id="x" implementation="Ns.Type, Asm, ..."/>.
            return string.Format("<helpProvider id=\"{0}\" implementation=\"{1}\"/>", Id, Implementation.AssemblyQualifiedName);
        }
    }
}
