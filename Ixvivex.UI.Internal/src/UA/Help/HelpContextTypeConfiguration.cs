/*
 * Reads a help context type element from XML. ReadXml takes the id, type and priority attributes,
 * then requires a providers block and a presenters block in either order, handing each to
 * ReadProviders or ReadPresenters, which collect one entry per child's ref attribute. While
 * presenters are read, any nested helpDisplays block goes to MapDisplays2Presenters, which fills
 * the shared map from presenter ref to display configurations. Malformed content is reported as
 * PlatformConfigurationException carrying Id, or as the XmlException raised by XmlReader.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;
using Ixvivex.UI.UA.Help;

namespace Ixvivex.UI.Internal.UA.Help
{
	///<summary>
	///Class <c>HelpContextTypeConfiguration</c> implements loading and serialization of 
	///a <c>HelpContextType</c> configuration element.
	///</summary>
    [XmlRoot("helpContextType", Namespace = "http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd", IsNullable = false)]
    public sealed class HelpContextTypeConfiguration : IConfigurationElement, IXmlSerializable
    {
        private const string XmlElementName = "helpContextType";
        private const string XmlSchemaResource = "Ixvivex.UI.Schemas.HelpContextType.xsd";
        private const string XmlPresentersName = "presenters";
        private const string XmlPresenterName = "presenter";
        private const string XmlProvidersName = "providers";
        private const string XmlProviderName = "provider";
        private const string XmlHelpDisplaysName = "helpDisplays";
        private const string XmlHelpDisplayName = "helpDisplay";

        private const string XmlHelpContextTypeName = "type";
        private const string XmlHelpContextDisable = "disable";
        private const string XmlPriorityName = "priority";
        private const string XmlElementRef = "ref";

        /// <summary>
        /// These three collections are filled only by ReadXml and its helpers, and the properties
        /// below hand them out directly rather than as copies.
        /// </summary>
        private readonly List<HelpPresenterConfigurationData> m_Presenters = new List<HelpPresenterConfigurationData>();
        private readonly List<HelpProviderConfigurationData> m_Providers = new List<HelpProviderConfigurationData>();
        /// <summary>
        /// Keys are presenter ref values; a presenter gets an entry only if its helpDisplays block
        /// held at least one display.
        /// </summary>
        private readonly Dictionary<string, IList<HelpDisplayConfig>> m_HelpDisplayConfigByPresenter = new Dictionary<string,IList<HelpDisplayConfig>>();
        
        /// <summary>
        /// Initializes a new instance of the HelpContextTypeConfiguration class.
        /// </summary>
        public HelpContextTypeConfiguration()
        {
        }

        /// <summary>
        /// Gets the presenters.
        /// </summary>
        /// <value>
        /// The presenters.
        /// </value>
        public IEnumerable<HelpPresenterConfigurationData> Presenters
        {
            get { return m_Presenters; }
        }

        /// <summary>
        /// Gets the help providers
        /// </summary>
        public IEnumerable<HelpProviderConfigurationData> Providers
        {
            get { return m_Providers; }
        }

        /// <summary>
        /// Gets the map from presenter extension id to the help display configurations.
        /// </summary>
        public Dictionary<string, IList<HelpDisplayConfig>> HelpDisplayConfigByPresenter
        {
            get { return m_HelpDisplayConfigByPresenter; }
        }

        /// <summary>
        /// Gets the priority.
        /// </summary>
        /// <value>
        /// The priority.
        /// </value>
        public int Priority { get; private set; }
        
        /// <summary>
        /// Reads the presenters.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="xmlCompoundName"></param>
        /// <returns></returns>
        private IEnumerable<HelpPresenterConfigurationData> ReadPresenters(XmlReader reader, string xmlCompoundName)
        {
            var helpPresenters = new List<HelpPresenterConfigurationData>();
            // Consumes the opening presenters tag; XmlReader throws XmlException if the current
            // element has another name.
            reader.ReadStartElement(XmlPresentersName);
            // MoveToContent skips whitespace and comments, so the loop ends at the first node that
            // is not a presenter start tag, such as the closing presenters tag or a foreign
            // element.
            while ((reader.MoveToContent() == XmlNodeType.Element) && (reader.Name == xmlCompoundName))
            {
				// Attributes are read before ReadStartElement because they are only reachable
				// while the reader sits on the start tag.
				var extensionId = XmlUtils.ReadRequiredAttributeString(reader, XmlElementRef); 
                var presenter = new HelpPresenterConfigurationData(extensionId);
                helpPresenters.Add(presenter);

                // A self-closing presenter has no end tag, so ReadStartElement alone consumes it
                // and ReadEndElement must be skipped.
                if(reader.IsEmptyElement)
                {
                    reader.ReadStartElement(xmlCompoundName);
                    continue;
                }

                reader.ReadStartElement(xmlCompoundName);
                // Only a helpDisplays child is understood; any other child element makes the
                // following ReadEndElement throw.
                if (reader.IsStartElement(XmlHelpDisplaysName))
                {
                    MapDisplays2Presenters(reader, extensionId);
                }
                reader.ReadEndElement();
            }

            // Reached when the loop stopped on an element not named presenter.
            if (reader.NodeType != XmlNodeType.EndElement)
            {
                throw new PlatformConfigurationException("Unknown help presenter in help system configuration " + Id);
            }
            
            // Checked after the unknown-element test, so an empty presenters block fails here but
            // one holding only a foreign element fails above.
            if (helpPresenters.Count == 0)
            {
                throw new PlatformConfigurationException("No help presenter found in help system configuration " + Id);
            }
			
            // Consumes the closing presenters tag so ReadXml's loop sees the next sibling.
            reader.ReadEndElement();

            return helpPresenters;
        }

        private void MapDisplays2Presenters(XmlReader reader, string presenterExtensionId)
        {
            // Each helpDisplays block gets its own fresh list.
            reader.ReadStartElement(XmlHelpDisplaysName);
            IList<HelpDisplayConfig> helpDisplays = new List<HelpDisplayConfig>();
            while ((reader.MoveToContent() == XmlNodeType.Element) && (reader.Name == XmlHelpDisplayName))
            {
                var extensionId = XmlUtils.ReadRequiredAttributeString(reader, XmlElementRef);
                bool popUpAutomatic;
                // The popUpAutomatic attribute is optional; when absent, the one-argument
                // constructor leaves the flag false. For example, ref="a" popUpAutomatic="true"
                // yields (a, true), while ref="a" alone yields (a, false).
                HelpDisplayConfig displayConfig = XmlUtils.TryReadAttributeBoolean(reader, "popUpAutomatic", out popUpAutomatic) ? new HelpDisplayConfig(extensionId, popUpAutomatic) : new HelpDisplayConfig(extensionId);

                helpDisplays.Add(displayConfig);

                if (reader.IsEmptyElement)
                {
                    reader.ReadStartElement(XmlHelpDisplayName);
                    continue;
                }

                // A non-empty helpDisplay may hold only whitespace or comments; a child element
                // makes ReadEndElement throw.
                reader.ReadStartElement(XmlHelpDisplayName);
                reader.ReadEndElement();
            }

            if (reader.NodeType != XmlNodeType.EndElement)
            {
                throw new PlatformConfigurationException("Unknown help display in help system configuration " + Id);
            }
            
            // An empty helpDisplays block adds no entry. Dictionary.Add throws ArgumentException
            // if two presenter elements share a ref and both carry displays.
            if (helpDisplays.Count > 0)
            {
                m_HelpDisplayConfigByPresenter.Add(presenterExtensionId, helpDisplays);
            }

            // Closes helpDisplays; ReadPresenters then closes the enclosing presenter.
            reader.ReadEndElement();
        }

        /// <summary>
        /// Reads the providers.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="xmlCompoundName"></param>
        /// <returns></returns>
        private IEnumerable<HelpProviderConfigurationData> ReadProviders(XmlReader reader, string xmlCompoundName)
        {
            var helpProviders = new List<HelpProviderConfigurationData>();
            reader.ReadStartElement(XmlProvidersName);

            // Same loop shape as ReadPresenters, but a provider element carries no nested
            // configuration.
            while ((reader.MoveToContent() == XmlNodeType.Element) && (reader.Name == xmlCompoundName))
            {
                var provider = new HelpProviderConfigurationData(XmlUtils.ReadRequiredAttributeString(reader, XmlElementRef));
                helpProviders.Add(provider);

                if(reader.IsEmptyElement)
                {
                    reader.ReadStartElement(xmlCompoundName);
                    continue;
                }
                
                reader.ReadStartElement(xmlCompoundName);
                // Any child element inside a provider makes ReadEndElement throw.
                reader.ReadEndElement();
            }

            // Checked before the unknown-element test, the reverse of ReadPresenters, so providers
            // containing only a foreign element gives the "No help provider" message.
            if (helpProviders.Count == 0)
            {
                throw new PlatformConfigurationException("No help provider found in help system configuration " + Id);
            }

            if (reader.NodeType != XmlNodeType.EndElement)
            {
                throw new PlatformConfigurationException("Unknown help provider found in help system configuration " + Id);
            }

            // Consumes the closing providers tag, leaving the reader on the next sibling.
            reader.ReadEndElement();

            return helpProviders;
        }

        /// <summary>
        /// Gets the Type.
        /// </summary>
        /// <returns></returns>
        public string Type { get; private set; }

        #region Implementation of IIdentifiable<string>
        /// <summary>
        /// Gets the Identifier.
        /// </summary>
        /// <returns></returns>
        public string Id { get; set; }
        #endregion
        
        #region Implementation of IXmlSerializable
        /// <summary>
        /// This method is reserved and should not be used. When implementing the IXmlSerializable interface, you should return null from this method, and instead, if specifying a custom schema is required, apply the XmlSchemaProviderAttribute to the class.
        /// </summary>
        /// <returns>An <see cref="T:System.Xml.Schema.XmlSchema"/> that describes the XML representation of the object that is produced by the WriteXml method and consumed by the ReadXml method.</returns>
        public XmlSchema GetSchema()
        {
            // Loads the schema from a resource in this class's assembly, named by
            // XmlSchemaResource.
            return XmlUtils.GetSchema(typeof(HelpContextTypeConfiguration).Assembly, XmlSchemaResource);
        }

        /// <summary>
        /// Generates an object from its XML representation.
        /// </summary>
        /// <param name="reader">The <see cref="T:System.Xml.XmlReader"/> stream from which the object is deserialized.</param>
        /// <exception cref="PlatformConfigurationException">if no valid help system configuration element exists.</exception>
        public void ReadXml(XmlReader reader)
        {
            // Positions the reader on the root element so its attributes can be read.
            reader.MoveToContent();
            // Id is optional and may be null, in which case the exception messages end without an
            // identifier.
            Id = XmlUtils.ReadOptionalAttributeString(reader, "id");
            Type = XmlUtils.ReadRequiredAttributeString(reader, XmlHelpContextTypeName);
            // Convert.ToInt32 throws FormatException for non-numeric text and OverflowException
            // outside the int range; "10" gives 10.
            Priority = Convert.ToInt32(XmlUtils.ReadRequiredAttributeString(reader, XmlPriorityName));

            // Consumes the root start tag; a self-closing root then fails the first pass of the
            // loop with the missing-providers message.
            reader.ReadStartElement(XmlElementName);

            bool readerReadProviders = false;
            bool readerReadPresenters = false;

            // Loops until both blocks have been seen, in either order. A block repeated before the
            // other appears is read again and appended, so providers, providers, presenters keeps
            // both sets of providers.
            while (!readerReadProviders || !readerReadPresenters)
            {
                // Reached at the closing root tag or at text; the message names providers if they
                // are still missing, otherwise presenters.
                if (!reader.IsStartElement())
                {
                    throw new PlatformConfigurationException((!readerReadProviders ? "No help providers found in help system configuration " : "No help presenter found in help system configuration ") + Id);
                }

                switch (reader.Name)
                {
                    case XmlProvidersName:
                        m_Providers.AddRange(ReadProviders(reader, XmlProviderName));
                        readerReadProviders = true;
                        break;
                    case XmlPresentersName:
                        m_Presenters.AddRange(ReadPresenters(reader, XmlPresenterName));
                        readerReadPresenters = true;
                        break;
                    default:
                        // Any other element name aborts the whole read.
                        throw new PlatformConfigurationException(string.Format("Invalid element '{0}' found at help system configuration ", reader.Name) + Id);
                }
            }

            // Once both blocks are read, the closing root tag must come next; any further element
            // makes ReadEndElement throw XmlException.
            reader.ReadEndElement();
        }

        /// <summary>
        /// Converts an object into its XML representation.
        /// </summary>
        /// <param name="writer">The <see cref="T:System.Xml.XmlWriter"/> stream to which the object is serialized.</param>
        public void WriteXml(XmlWriter writer)
        {
        }
        #endregion

        #region Implementation of IConfigurationElement
        public IExtension DeclaringExtension { get; set; }

        /// <summary>
        /// Records the declaring extension and does nothing else.
        /// </summary>
        public void Configure(IExtension declaringExtension)
        {
            DeclaringExtension = declaringExtension;
        }
        #endregion
    }
}
