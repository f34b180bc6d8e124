/*
 * Reads the helpProvider configuration element from bundle XML into an id, an implementation type
 * name and an optional description, and does not support writing. After ReadXml has filled the
 * properties, Configure attaches the declaring extension. Unlike the presenter element, this
 * element is consumed by reading past its start tag and then its end tag.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;
using Ixvivex.UI.UA.Help;

namespace Ixvivex.UI.Workbench.UA.Help
{
    [XmlRoot(XmlElementName, Namespace = XmlNamespace, IsNullable = false)]
    public class HelpProviderConfiguration : IHelpProviderConfiguration, IConfigurationElement
    {
        #region Xml Schema

        private const string XmlElementName = "helpProvider";
        private const string XmlNamespace = "http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd";
        private const string XmlSchemaResource = "UI.Workbench.Schemas.HelpProviderConfiguration.xsd";

        #endregion

        public string Id { get; private set; }
        public string ClassType { get; private set; }
        public string Description { get; private set; }

        XmlSchema IXmlSerializable.GetSchema()
		{
            // The schema resource is resolved from the assembly that contains
            // HelpPresenterConfiguration.
            return XmlUtils.GetSchema(typeof(HelpPresenterConfiguration).Assembly, XmlSchemaResource);
        }

        /// <summary>
		/// Reads the XML.
		/// </summary>
		/// <param name="reader">The reader.</param>
		public void ReadXml(XmlReader reader)
		{
			reader.MoveToContent();
			// This is captured before the reader advances, because afterwards IsEmptyElement
			// describes the next node. A self-closing element has no end tag to consume.
			bool isEmpty = reader.IsEmptyElement;

			Id = XmlUtils.ReadRequiredAttributeString(reader, "id");
			Description = XmlUtils.ReadOptionalAttributeString(reader, "description");
			ClassType = XmlUtils.ReadRequiredAttributeString(reader, "implementation");

			reader.Read();

			// For a non-empty element, ReadEndElement expects the end tag next, skipping
			// whitespace, and throws XmlException if a child element comes first.
			if (!isEmpty)
			{
                reader.ReadEndElement();
			}
		}

		/// <summary>
		/// Writing the XML is not supported.
		/// </summary>
		/// <param name="writer">The writer.</param>
		public void WriteXml(XmlWriter writer)
		{
			throw new NotSupportedException();
		}

        public IExtension DeclaringExtension { get; set; }

		public void Configure(IExtension declaringExtension)
		{
			DeclaringExtension = declaringExtension;
		}
    }
}
