/*
 * Reads and writes the rule element of bundle configuration XML, the same shape RuleAttribute
 * generates from attribute metadata. Target type and implementation are kept as strings and are
 * read and written after the base attributes. The schema hooks tie the element to the bundle
 * schema namespace and to an XSD embedded in this assembly.
 */
using System.Xml;
using System.Xml.Schema;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Rules.Configuration
{
    public sealed class RuleConfiguration : ConfigurationElement, IRuleConfiguration
    {
        /// <summary>
        /// RuleAttribute uses these names too, so renaming one changes both the generated and the
        /// parsed form.
        /// </summary>
        public const string XmlAttributeImplementation = "implementation";
        public const string XmlAttributeTargetType = "targetType";
        public const string XmlElementName = "rule";
        public const string XmlTypeName = "Rule";
        public const string XmlSchemaResourceName = "Ixvivex.Rules.Schemas.RuleConfiguration.xsd";

        private string m_TargetType;
        private string m_Implementation;

        public string TargetType { get { return m_TargetType; } }

        public string Implementation { get { return m_Implementation; } }

        protected override void ReadXmlAttributes(XmlReader reader)
        {
            base.ReadXmlAttributes(reader);

            // GetAttribute yields null for a missing attribute, so either property can be null
            // after reading.
            m_Implementation = reader.GetAttribute(XmlAttributeImplementation);
            m_TargetType = reader.GetAttribute(XmlAttributeTargetType);
        }

        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            base.WriteXmlAttributes(writer);

            writer.WriteAttributeString(XmlAttributeImplementation, Implementation);
            writer.WriteAttributeString(XmlAttributeTargetType, TargetType);
        }

        #region Xml Schema implementation
        protected override string GetXmlSchemaNamespace()
        {
            return BundleConfiguration.XmlSchemaNamespace;
        }

        protected override string GetXmlTypeName()
        {
            return XmlTypeName;
        }

        protected override string GetXmlElementName()
        {
            return XmlElementName;
        }

        protected override XmlSchema GetXmlSchema()
        {
            // Loads the schema from the embedded resource named above, so that resource name must
            // match the one built into the assembly.
            return XmlUtils.GetSchema(typeof(RuleConfiguration).Assembly, XmlSchemaResourceName);
        }
        #endregion
    }
}
