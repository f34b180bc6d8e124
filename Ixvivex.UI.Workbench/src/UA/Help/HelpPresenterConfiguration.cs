/*
 * Reads the helpPresenter configuration element from bundle XML into an id, an implementation type
 * name and an optional description; writing it back is not supported. ReadXml fills the
 * properties, Configure then records the declaring extension, and GetSchema loads the validating
 * schema from an embedded resource in this class's assembly.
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
    public class HelpPresenterConfiguration : IHelpPresenterConfiguration, IConfigurationElement
    {
        #region Xml Schema

        private const string XmlElementName = "helpPresenter";
        private const string XmlNamespace = "http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd";
        private const string XmlSchemaResource = "UI.Workbench.Schemas.HelpPresenterConfiguration.xsd";

        #endregion

        /// <summary>
        /// These are set only by ReadXml and stay null until it runs; ClassType holds the value of
        /// the implementation attribute.
        /// </summary>
        public string Id { get; private set; }
        public string ClassType { get; private set; }
        public string Description { get; private set; }

        /// <summary>
		/// Reads the XML.
		/// </summary>
		/// <param name="reader">The reader.</param>
		public void ReadXml(XmlReader reader)
		{
			reader.MoveToContent();

			// id and implementation are required while description is optional. All attributes are
			// read before the element is skipped, because after the skip the reader sits on the
			// following node.
			Id = XmlUtils.ReadRequiredAttributeString(reader, "id");
			ClassType = XmlUtils.ReadRequiredAttributeString(reader, "implementation");
			Description = XmlUtils.ReadOptionalAttributeString(reader, "description");

			// Consumes the element so the reader continues with the following node.
			reader.MoveToElement();
			reader.Skip();
		}

		/// <summary>
		/// Writing the XML is not supported.
		/// </summary>
		/// <param name="writer">The writer.</param>
		public void WriteXml(XmlWriter writer)
		{
			// The class is read-only with respect to XML, so serializing it throws
			// NotSupportedException.
			throw new NotSupportedException();
		}

        XmlSchema IXmlSerializable.GetSchema()
		{
            return XmlUtils.GetSchema(typeof(HelpPresenterConfiguration).Assembly, XmlSchemaResource);
        }

        public IExtension DeclaringExtension { get; set; }

		public void Configure(IExtension declaringExtension)
		{
			DeclaringExtension = declaringExtension;
		}
    }
}
