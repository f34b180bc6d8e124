using System;
using System.Diagnostics.CodeAnalysis;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;

namespace Ixvivex.UI.UA.Help
{
    /// <summary>
    /// Defines an <see cref="IHelpPresenter"/> extension.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Interface,
        AllowMultiple = true,
        Inherited = false)]
    [BaseTypeRequired(typeof(IHelpPresenter))]
    public sealed class HelpPresenterAttribute : ExtensionAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HelpPresenterAttribute"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="bundleId">The bundle id to be associated with this <see cref="IHelpPresenter"/> instance.</param>
        /// <param name="implementation">The implementation.</param>
        /// <exception cref="ArgumentNullException"><paramref name="implementation"/> is null.</exception>
        public HelpPresenterAttribute(string id, string bundleId, Type implementation)
            : base(id, bundleId, "ixvivex.ui.ua.help.helpPresenters", implementation)
        {
        }

        /// <summary>
        /// Gets the XML configuration for <see cref="IHelpPresenter"/>.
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
            set
            {
                base.Configuration = value;
            }
        }

        private string GetConfigurationXml()
        {
            // Example: id "x" gives <helpPresenter id="x" implementation="Ns.Type, Asm, ..."/>.
            return string.Format("<helpPresenter id=\"{0}\" implementation=\"{1}\"/>", Id, Implementation.AssemblyQualifiedName);
        }
    }
}
