/*
 * Reads a functionalActionGroup element: its id, behavior id and optional sync target from
 * attributes, a required actions list whose entries become ActionConfiguration objects, and an
 * optional name and description. TargetId is not read from XML; the enclosing reader sets it
 * before ReadXml, and every action created inherits it. The declaring extension is write-once
 * through Configure and, like the target, must be in place before reading so that each action
 * receives it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;

namespace Ixvivex.UI.Internal.Actions
{
    /// <summary>
    /// Represents the configuration of a group of functional actions.
    /// </summary>
    [XmlRoot(XmlElementName, Namespace = "http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd", IsNullable = false)]
    internal class FunctionalActionGroupConfiguration : IConfigurationElement, IRuntimePart, IIdentifiable<string>, IXmlSerializable
    {
        private const string XmlElementName = "functionalActionGroup";
        /// <summary>
        /// Embedded resource name resolved by GetSchema.
        /// </summary>
        private const string XmlSchemaResource = "FunctionalActionGroup.xsd";


        public string Id { get; private set; }

        /// <summary>
        /// Settable from outside because the target comes from the enclosing element, not from this
        /// one.
        /// </summary>
        public string TargetId { get; set; }

        public string Name { get; private set; }

        public string Description { get; private set; }

        public string BehaviorId { get; private set; }

        public string SyncTargetId { get; private set; }

        public IList<ActionConfiguration> Configurations
        {
            get { return m_Configurations; }
        }

        private readonly List<ActionConfiguration> m_Configurations = new List<ActionConfiguration>();

        #region Ctor

        /// <summary>
        /// Strings start empty; BehaviorId and SyncTargetId stay null until ReadXml runs.
        /// </summary>
        public FunctionalActionGroupConfiguration()
        {
            TargetId = string.Empty;
            Name = string.Empty;
            Description = string.Empty;
            Id = string.Empty;
        }

        public FunctionalActionGroupConfiguration(string id) : this()
        {
            // Null or empty ids are rejected; ReadXml later overwrites the id from the id
            // attribute.
            if (string.IsNullOrEmpty(id))
            {
                throw new StringArgumentException("id");
            }

            Id = id;
        }

        #endregion

        #region IXmlSerializable

        public XmlSchema GetSchema()
        {
            // Loads the schema from an embedded resource in this assembly.
            return XmlUtils.GetSchema(GetType().Assembly, UIUtils.GetSchemaResourceName(XmlSchemaResource));
        }

        public void ReadXml(XmlReader reader)
        {
            // Returns without reading when the current content is not this element, leaving the
            // reader where it is.
            if (!reader.IsStartElement(XmlElementName))
            {
                return;
            }

            if (reader.IsEmptyElement)
            {
                throw new PlatformConfigurationException(string.Format(CultureInfo.InvariantCulture,
                    "Invalid XML Element found: <{0}> cannot be an empty element. (<{0}/>)", XmlElementName));
            }

            // Attributes are read while the reader is still on the start tag, before
            // ReadStartElement moves past it.
            Id = XmlUtils.ReadRequiredAttributeString(reader, "id");
            BehaviorId = XmlUtils.ReadRequiredAttributeString(reader, "behaviorId");
            SyncTargetId = XmlUtils.ReadOptionalAttributeString(reader, "syncTargetId");
            reader.ReadStartElement(XmlElementName);

            // Read all available elements within the root element
            if (!reader.IsStartElement("actions"))
            {
                throw new PlatformConfigurationException("Xml Element 'actions' missing!");
            }

            reader.ReadStartElement("actions");
            while (reader.IsStartElement(@"action"))
            {
                // Each action gets the group's target and extension before it reads itself, so
                // both must be set before this method runs.
                var configuration = new ActionConfiguration {TargetId = TargetId};

                configuration.Configure(DeclaringExtension);
                configuration.ReadXml(reader);
                m_Configurations.Add(configuration);
            }

            // Consumes </actions> after the last action.
            if (reader.MoveToContent() == XmlNodeType.EndElement)
            {
                reader.ReadEndElement();
            }

            // Consumes the group's own end tag when it directly follows the actions.
            if (reader.MoveToContent() == XmlNodeType.EndElement)
            {
                reader.ReadEndElement();
            }

            // A self-closing <name/> gives an empty name; otherwise the element's text is taken.
            if (reader.MoveToContent() == XmlNodeType.Element && reader.Name == "name")
            {
                if (reader.IsEmptyElement == true)
                {
                    reader.ReadStartElement("name");
                    Name = string.Empty;
                }
                else
                {
                    reader.ReadStartElement("name");
                    Name = reader.ReadString();
                    reader.ReadEndElement();
                }
            }

            // Consumes an end tag left after the name, such as the group's closing tag.
            if (reader.NodeType == XmlNodeType.EndElement)
            {
                reader.ReadEndElement();
            }

            if (reader.MoveToContent() == XmlNodeType.Element && reader.Name == "description")
            {
                if (reader.IsEmptyElement == true)
                {
                    reader.ReadStartElement("description");
                    Description = string.Empty;
                }
                else
                {
                    reader.ReadStartElement("description");
                    Description = reader.ReadString();
                    reader.ReadEndElement();
                }
            }

            if (reader.NodeType == XmlNodeType.EndElement)
            {
                reader.ReadEndElement();
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region IConfigurationElement

        public IExtension DeclaringExtension { get; private set; }

        /// <summary>
        /// Write-once: a call made after the extension is set throws, while passing null leaves it
        /// unset.
        /// </summary>
        public void Configure(IExtension declaringExtension)
        {
            if (DeclaringExtension == null)
            {
                DeclaringExtension = declaringExtension;
            }
            else
            {
                throw new WriteOnceViolatedException("DeclaringExtension");
            }
        }

        #endregion

        /// <summary>
        /// Reports success without inspecting any configuration.
        /// </summary>
        public static IStatus Validate()
        {
            return Status.Success;
        }
    }
}
