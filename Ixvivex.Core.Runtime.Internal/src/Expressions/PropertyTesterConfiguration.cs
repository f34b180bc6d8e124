/*
 * Holds one property tester declaration read from a "propertyTester" element. ReadXml requires all
 * five attributes: id, properties, types, namespace and implementation. The evaluation service
 * splits Properties on commas, prefixes each part with Namespace to form its lookup keys, and
 * builds Implementation as the tester instance. Configure records the extension that declared the
 * element.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Core.Runtime.Internal.Expressions
{
    [XmlRoot(ElementName = XmlElementName,
            Namespace = XmlNamespace,
            IsNullable = false)]
    public class PropertyTesterConfiguration : IConfigurationElement, IRuntimePart, IIdentifiable<string>, IXmlSerializable
    {
        private const string XmlElementName = "propertyTester";
        private const string XmlNamespace = "http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd";
        private const string XmlSchemaResource = "Platform.Runtime.Schemas.PropertyTesterConfiguration.xsd";

        public string Id { get; set; }

        /// <summary>
        /// A comma-separated list; each entry becomes the key "Namespace.entry", with no trimming
        /// of spaces around entries.
        /// </summary>
        public string Properties { get; set; }

        public string Types { get; set; }

        public string Namespace { get; set; }

        public string Implementation { get; set; }

        public XmlSchema GetSchema()
        {
            // The schema is loaded from an embedded resource in this class's own assembly.
            return XmlUtils.GetSchema(typeof(PropertyTesterConfiguration).Assembly, XmlSchemaResource);
        }

        public void ReadXml(XmlReader reader)
        {
            // Each attribute is required, so a missing one fails the read before the remaining
            // attributes are read.
            Id = XmlUtils.ReadRequiredAttributeString(reader, "id");
            Properties = XmlUtils.ReadRequiredAttributeString(reader, "properties");
            Types = XmlUtils.ReadRequiredAttributeString(reader, "types");
            Namespace = XmlUtils.ReadRequiredAttributeString(reader, "namespace");
            Implementation = XmlUtils.ReadRequiredAttributeString(reader, "implementation");
        }

        public void WriteXml(XmlWriter writer)
        {
        }

        public IExtension DeclaringExtension { get; set; }

        public void Configure(IExtension declaringExtension)
        {
            DeclaringExtension = declaringExtension;
        }
    }
}
