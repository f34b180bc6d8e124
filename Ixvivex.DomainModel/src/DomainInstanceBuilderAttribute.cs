/*
 * Marks a class or interface as a domain instance builder under the extension point
 * "ixvivex.domainmodelservice.instancebuilderpoint", and also serves as its own
 * IDomainInstanceBuilderConfiguration. The Configuration property builds a one-element XML string
 * from the id and the two type names on first read and caches it. The explicit interface
 * properties expose the same two types as name strings.
 */
using System;
using System.Linq;
using System.Text;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;
using System.Globalization;

namespace Ixvivex.DomainModel
{
    /// <summary>
    /// A DomainInstanceBuilderAttribute describes which DomainInstanceBuilder implements a specific DomainType.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, Inherited = false, AllowMultiple = false)]
    public sealed class DomainInstanceBuilderAttribute: ExtensionAttribute, IDomainInstanceBuilderConfiguration
    {
        private readonly Type m_BuilderInterface;
        /// <summary>
        /// Stays null until Configuration is first read or set.
        /// </summary>
        private String m_Configuration;

        public DomainInstanceBuilderAttribute(String id, String bundleId, Type builderInterface, Type implementation)
            : base(id, bundleId, "ixvivex.domainmodelservice.instancebuilderpoint", implementation)
        {
            // Only builderInterface is checked here; id, bundleId and implementation are passed
            // unchecked to the base attribute.
            if (builderInterface == null)
            {
                throw new ArgumentNullException("builderInterface");
            }

            m_BuilderInterface = builderInterface;
        }

        /// <summary>
        /// Gets the DomainInstanceBuilder interface that the specific DomainInstanceBuilder implements.
        /// </summary>
        public Type BuilderInterface
        {
            get
            {
                return m_BuilderInterface;
            }
        }

        /// <inheritdoc />
        public override String Configuration
        {
            get
            {
                // Assigning null to Configuration makes the next read regenerate the XML.
                if (m_Configuration == null)
                {
                    m_Configuration = GetConfigurationXml();
                }

                return m_Configuration;
            }

            set
            {
                m_Configuration = value;
            }
        }

        private string GetConfigurationXml()
        {
            StringBuilder result = new StringBuilder();

            // With id "b1" this yields <domainInstanceBuilder id='b1' builderInterface='…'
            // builderImplementation='…' />, with both names formatted by
            // Utils.GetImplementationName.
            result.Append(String.Format(CultureInfo.InvariantCulture,
                "<{0} {1}='{2}' {3}='{4}' {5}='{6}' />",
                    "domainInstanceBuilder",
                    "id",
                    Id,
                    "builderInterface",
                    Utils.GetImplementationName(BuilderInterface),
                    "builderImplementation",
                    Utils.GetImplementationName(Implementation)));

            return result.ToString();
        }

        String IDomainInstanceBuilderConfiguration.BuilderInterface
        {
            get
            {
                return Utils.GetImplementationName(BuilderInterface);
            }
        }

        /// <summary>
        /// DefaultDomainActivator.GetInstanceBuilder passes this string to Type.GetType to find the
        /// type to build.
        /// </summary>
        String IDomainInstanceBuilderConfiguration.BuilderImplementation
        {
            get
            {
                return Utils.GetImplementationName(Implementation);
            }
        }
    }
}
