/*
 * Declares a context on a class as an extension attribute under the
 * "ixvivex.core.runtime.contexts" extension point, and also acts as that context's
 * IContextConfiguration. When no configuration XML has been set, reading Configuration builds a
 * ContextConfiguration from the attribute's own values. It serializes that object and caches the
 * result in the base property.
 */
using System;

using Ixvivex.Core.Utilities;

namespace Ixvivex.Core.Runtime.Contexts
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class ContextAttribute : ExtensionAttribute, IContextConfiguration
    {
        /// <summary>
        /// Kept non-null, because the setter turns null into an empty string.
        /// </summary>
        private string m_ParentId = string.Empty;

        public ContextAttribute(string id, string bundleId)
            : base(id, bundleId, "ixvivex.core.runtime.contexts")
        {
        }

        public ContextAttribute(string id, string bundleId, Type implementation)
            : base(id, bundleId, "ixvivex.core.runtime.contexts", implementation)
        {
        }

        #region Public Members
        #region IContextConfiguration Members

        public string ParentId
        {
            get { return m_ParentId; }
            set { m_ParentId = value ?? string.Empty; }
        }
        #endregion	// IContextConfiguration Members
        #endregion	// Public Members


        #region Protected Members

        public override string Configuration
        {
            get
            {
                // XML is generated only while the base value is empty. An explicitly assigned
                // configuration string is therefore returned as it is, and the generated XML is
                // built at most once while the value stays non-empty.
                if (string.IsNullOrEmpty(base.Configuration))
                    base.Configuration = GetConfigurationXml();

                return base.Configuration;
            }
            set
            {
                base.Configuration = value;
            }
        }

        private string GetConfigurationXml()
        {
            var cfg =
                new ContextConfiguration(Id) { Description = Description, Name = Name, ParentId = ParentId, Implementation = ((IContextConfiguration)this).Implementation };

            // Serialized under the "context" element name. Implementation comes from the explicit
            // interface property, which gives the type's assembly-qualified name or an empty
            // string.
            return XmlUtils.Serialize(ContextConfiguration.XmlElementName, cfg);
        }
        #endregion

        #region IContextConfiguration Members

        string IContextConfiguration.Implementation
        {
            get
            {
                return Implementation == null ? string.Empty : Implementation.AssemblyQualifiedName;
            }
            set
            { 
                // Through the interface this property is read-only in effect, because setting it
                // always throws.
                throw new NotImplementedException("Setting of implementation string is not supported for ContextAttributes");
            }
        }
        #endregion
    }
}
