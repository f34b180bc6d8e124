/*
 * Holds five string ids that link a graphical editor configuration to a logical net, a graphical
 * controller, an object factory, a document resolver and an editor, and carries them as optional
 * XML attributes. Each property lazily turns a null backing field into an empty string, so readers
 * never see null. The serialization overrides call the base class first and then handle the five
 * ids in one fixed order. The three Get methods hand the base its element name, type name and
 * schema namespace.
 */
using System;
using System.Xml;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;

namespace Ixvivex.GraphMediator.UI
{
    public class GraphMediatorEditorConfiguration : ConfigurationElement
    {
        #region Constructors

        public GraphMediatorEditorConfiguration()
        {
        }

        public GraphMediatorEditorConfiguration(string id)
            : base(id)
        {
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Element name returned by GetXmlElementName for the base class's XML handling.
        /// </summary>
        public const string XmlElementName = "graphicalEditor";

        public const string XmlTypeName = "GraphMediatorEditorConfiguration";

        public const string XmlSchemaNamespace = "http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd";

        /// <summary>
        /// Attribute name shared by ReadXmlAttributes and WriteXmlAttributes, so both directions
        /// use one spelling; the other XmlAttribute constants follow the same pairing.
        /// </summary>
        public const string XmlAttributeLogicalNetId = "logicalNetId";

        public string LogicalNetId
        {
            get
            {
                // Setting null is allowed; the next read stores and returns String.Empty instead,
                // so callers can compare against empty without a null check, and the other four id
                // properties behave the same way.
                if (m_LogicalNetId == null)
                {
                    m_LogicalNetId = String.Empty;
                }
                return m_LogicalNetId;
            }
            set { m_LogicalNetId = value; }
        }

        public const string XmlAttributeGraphicalControllerId = "graphicalControllerId";

        public string GraphicalControllerId
        {
            get
            {
                if (m_GraphicalControllerId == null)
                {
                    m_GraphicalControllerId = String.Empty;
                }
                return m_GraphicalControllerId;
            }
            set { m_GraphicalControllerId = value; }
        }

        public const string XmlAttributeGraphicalFactoryId = "graphicalFactoryId";

        public string GraphicalFactoryId
        {
            get
            {
                if (m_GraphicalFactoryId == null)
                {
                    m_GraphicalFactoryId = String.Empty;
                }
                return m_GraphicalFactoryId;
            }
            set { m_GraphicalFactoryId = value; }
        }

        public const string XmlAttributeGraphicalDocumentResolverId = "graphicalDocumentResolverId";

        public string GraphicalDocumentResolverId
        {
            get
            {
                if (m_GraphicalDocumentResolverId == null)
                {
                    m_GraphicalDocumentResolverId = String.Empty;
                }
                return m_GraphicalDocumentResolverId;
            }
            set { m_GraphicalDocumentResolverId = value; }
        }

        public const string XmlAttributeGraphicalEditorId = "graphicalEditorId";

        public string GraphicalEditorId
        {
            get
            {
                if (m_GraphicalEditorId == null)
                {
                    m_GraphicalEditorId = String.Empty;
                }
                return m_GraphicalEditorId;
            }
            set { m_GraphicalEditorId = value; }
        }

        #endregion Properties

        #region Member Variables

        /// <summary>
        /// Backing fields stay null until set or first read; the getters replace null with
        /// String.Empty on access.
        /// </summary>
        private string m_LogicalNetId;

        private string m_GraphicalControllerId;

        private string m_GraphicalFactoryId;

        private string m_GraphicalDocumentResolverId;

        private string m_GraphicalEditorId;

        #endregion Member Variables

        #region Schema & Serialization

        protected override void ReadXmlAttributes(System.Xml.XmlReader reader)
        {
            // Lets the base class read its own attributes before the five ids are read from the
            // same element.
            base.ReadXmlAttributes(reader);
            // For an attribute missing from the element, the property receives whatever
            // ReadOptionalAttributeString returns; if that is null, the getter still reports
            // String.Empty.
            GraphicalControllerId = XmlUtils.ReadOptionalAttributeString(reader, XmlAttributeGraphicalControllerId);
            GraphicalEditorId = XmlUtils.ReadOptionalAttributeString(reader, XmlAttributeGraphicalEditorId);
            LogicalNetId = XmlUtils.ReadOptionalAttributeString(reader, XmlAttributeLogicalNetId);
            GraphicalFactoryId = XmlUtils.ReadOptionalAttributeString(reader, XmlAttributeGraphicalFactoryId);
            GraphicalDocumentResolverId = XmlUtils.ReadOptionalAttributeString(reader, XmlAttributeGraphicalDocumentResolverId);
        }

        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            base.WriteXmlAttributes(writer);
            // Writes the ids in the same order they are read; for any id never set, the getters
            // hand TryWriteAttributeString an empty string rather than null.
            XmlUtils.TryWriteAttributeString(writer, XmlAttributeGraphicalControllerId, GraphicalControllerId);
            XmlUtils.TryWriteAttributeString(writer, XmlAttributeGraphicalEditorId, GraphicalEditorId);
            XmlUtils.TryWriteAttributeString(writer, XmlAttributeLogicalNetId, LogicalNetId);
            XmlUtils.TryWriteAttributeString(writer, XmlAttributeGraphicalFactoryId, GraphicalFactoryId);
            XmlUtils.TryWriteAttributeString(writer, XmlAttributeGraphicalDocumentResolverId, GraphicalDocumentResolverId);
        }

        /// <summary>
        /// The three overrides below only return constants, giving the base class its schema
        /// namespace, type name and element name.
        /// </summary>
        protected override string GetXmlSchemaNamespace()
        {
            return XmlSchemaNamespace;
        }

        protected override string GetXmlTypeName()
        {
            return XmlTypeName;
        }

        protected override string GetXmlElementName()
        {
            return XmlElementName;
        }

        #endregion Schema & Serialization
    }
}
