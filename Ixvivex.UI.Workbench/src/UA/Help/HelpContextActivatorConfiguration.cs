using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;
using Ixvivex.UI.UA.Help;

namespace Ixvivex.UI.Workbench.UA.Help
{
    /// <summary>
    /// XmlSerializer maps the element with this name and namespace to this type. Changing either
    /// constant stops existing bundle XML from binding.
    /// </summary>
    [XmlRoot(XmlElementName, Namespace = XmlNamespace, IsNullable = false)]
    public class HelpContextActivatorConfiguration : IHelpContextActivatorConfiguration, IConfigurationElement
    {
        #region Xml Schema

        private const string XmlElementName = "helpContextActivator";
        private const string XmlNamespace = "http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd";
        private const string XmlSchemaResource = "UI.Workbench.Schemas.HelpContextActivatorConfiguration.xsd";

        #endregion

        private string m_Id;
        private string m_Implementation;
        private string m_HelpContextType;
        private string m_Description;
        private HelpContextActivatorConfigurationData m_HelpContextActivatorConfigurationData;

        /// <summary>
		/// Gets the id.
		/// </summary>
		/// <value>The id.</value>
		public string Id
		{
			get { return m_Id; }
        }

        /// <summary>
		/// The assembly qualified name of the associated <see cref="IHelpContextActivator{T}"/> implementation
        /// that may be provided by a help provider
		/// </summary>
		/// <value>The assembly qualified name of the <see cref="IHelpContextActivator{T}"/> to associate.</value>
		public string Implementation
		{
			get { return m_Implementation; }
		}

		/// <summary>
		/// The help context type to which to associate the <see cref="HelpContextActivator"/>.
		/// </summary>
		/// <value>The help context associated help context type.</value>
		public string HelpContextType
		{
			get { return m_HelpContextType; }
		}

        /// <summary>
		/// Gets the description.
		/// </summary>
		/// <value>The description.</value>
		public string Description
		{
			get { return m_Description; }
        }

		/// <summary>
		/// Gets the help context activator configuration data.
        /// </summary>
        /// <value>The help context activator configuration data.</value>
		public HelpContextActivatorConfigurationData HelpContextActivatorConfigurationData
		{
			get { return m_HelpContextActivatorConfigurationData; }
		}

        /// <summary>
        /// Reads the XML.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public void ReadXml(XmlReader reader)
		{
            // Moves the reader onto the element itself, so the attribute reads below see its
            // attributes.
            reader.MoveToContent();
            // Captured before any further reads, because reading attributes does not change
            // whether the element is self-closing.
            bool isEmpty = reader.IsEmptyElement;

			// id, implementation and contextType are required, and description is optional.
			// Attribute order in the XML does not matter.
			m_Id = XmlUtils.ReadRequiredAttributeString(reader, "id");
			m_Description = XmlUtils.ReadOptionalAttributeString(reader, "description");
			m_Implementation = XmlUtils.ReadRequiredAttributeString(reader, "implementation");
			m_HelpContextType = XmlUtils.ReadRequiredAttributeString(reader, "contextType");
            // The configuration data is keyed by the id just read, so this step must stay after
            // the id is set.
            m_HelpContextActivatorConfigurationData = new HelpContextActivatorConfigurationData(m_Id);

			// A self-closing element has no end tag. Calling ReadEndElement on one would throw, so
			// the end tag is only consumed for non-empty elements.
			reader.ReadStartElement();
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
			// These configurations are read-only. Any attempt to serialize one back to XML throws.
			throw new NotSupportedException();
		}

        XmlSchema IXmlSerializable.GetSchema()
		{
            // The schema is loaded as an embedded resource from the assembly that holds this type.
            // The resource name must match the embedded .xsd file.
            return XmlUtils.GetSchema(typeof(HelpPresenterConfiguration).Assembly, XmlSchemaResource);
        }

        public IExtension DeclaringExtension { get; set; }

		/// <summary>
		/// Records the extension that declared this entry, so it can later be traced back to its
		/// bundle.
		/// </summary>
		public void Configure(IExtension declaringExtension)
		{
			DeclaringExtension = declaringExtension;
		}
    }
}
