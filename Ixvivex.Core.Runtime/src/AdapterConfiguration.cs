#region Using Directives

using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Ixvivex.Core.Utilities;

#endregion

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// Designates the would be data structure for Adapter declarations
    /// </summary>
    [XmlRoot(XmlElementName, Namespace = XmlNamespace, IsNullable = false)]
    public class AdapterConfiguration : IConfigurationElement, IXmlSerializable
    {
        const string XmlElementName = "factory";
        const string XmlNamespace = "http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd";
        const string XmlSchemaResource = "Platform.Runtime.Schemas.AdapterConfiguration.xsd";

        const string AdapterTag = "adapter";

        /// <summary>
        /// Gets or sets the type of the <see cref="Adaptable"/> for which this <see cref="AdapterConfiguration"/> will produce adapters.
        /// </summary>
        /// <value>The type of the <see cref="Adaptable"/> for which this <see cref="AdapterConfiguration"/> will produce adapters.</value>
        public string AdaptableType { get; set; }

        /// <summary>
        /// Gets or sets the type of the <see cref="IAdapterFactory" />.
        /// </summary>
        /// <value>The type of the <see cref="IAdapterFactory" />.</value>
        public string Class { get; set; }

        /// <summary>
        /// Gets the adapters.
        /// </summary>
        /// <value>The adapters.</value>
        public string[] Adapters { get; set; }

        public XmlSchema GetSchema()
        {
            return XmlUtils.GetSchema(typeof(AdapterConfiguration).Assembly, XmlSchemaResource);
        }

        public void ReadXml(XmlReader reader)
        {
            // Skips whitespace and declarations so the start-element check below sees the factory
            // element itself.
            reader.MoveToContent();

            // Anything other than a factory element returns without reading, leaving every
            // property unchanged.
            if (!reader.IsStartElement(XmlElementName))
            {
                return;
            }

            // Both attributes are read while the reader is still on the factory element, so they
            // must come before the descent into the adapter children.
            AdaptableType = XmlUtils.ReadRequiredAttributeString(reader, "adaptableType");
            Class = XmlUtils.ReadRequiredAttributeString(reader, "class");

            List<string> adapters = new List<string>();
            // Moves to the first adapter child; each loop pass collects one type attribute, in
            // document order, until ReadToNextSibling finds no further adapter sibling.
            reader.ReadToDescendant(AdapterTag);

            do
            {
                if (!reader.IsStartElement())
                {
                    throw new PlatformConfigurationException(
                        "Invalid XML expression found: Expression seems not to begin with an XML start element");
                }

                reader.MoveToAttribute("type");
                adapters.Add(reader.Value);
            } while (reader.ReadToNextSibling(AdapterTag));

            Adapters = adapters.ToArray();

            // When no further adapter sibling exists, ReadToNextSibling leaves the reader on the
            // factory end tag; consuming it lets the caller continue after the element.
            if (reader.NodeType == XmlNodeType.EndElement)
            {
                reader.ReadEndElement();
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            throw new System.NotSupportedException();
        }

        public string Id
        {
            get { return "myHackID"; }
        }

        public IExtension DeclaringExtension { get; set; }

        /// <summary>
        /// Unlike ConfigurationElement.Configure, this overwrites any earlier extension and accepts
        /// null.
        /// </summary>
        public void Configure(IExtension declaringExtension)
        {
            DeclaringExtension = declaringExtension;
        }
    }
}
