/*
 * Holds two lists of strings, the required mappings and the store tags, and converts them to and
 * from XML through IXmlSerializable. The schema is loaded from a resource embedded in this
 * assembly. ReadXml walks the child elements and adds each text value to whichever list was chosen
 * by the most recent requiredMapping or storeTag start element. WriteXml writes all tags and then
 * all mappings. The internal setters copy the lists they are given, and the public getters return
 * copies, so callers can't change the stored lists through either.
 */
using System.Collections.Generic;
using System.Reflection;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;


namespace Ixvivex.Persistence.Internal
{
    /// <summary>
    /// Represents a NHibernateStoreConsumer configuration
    /// </summary>
    [XmlRoot( "nhibernateStoreConsumer", Namespace = ExtensionUtils.SCHEMAS_NS,IsNullable = false )]
    public class NHibernateStoreConsumerConfiguration : ITypedXmlSerializable, IXmlSerializable, INHibernateStoreConsumer
    {
        public const string XmlTypeName = "NHibernateStoreConsumer";
        public const string XmlElementName = "nhibernateStoreConsumer";
        public const string XmlSchemaResourceName = "Ixvivex.Persistence.Schemas.NHibernateStoreConsumer.xsd";

        public const string XmlMappingsElementName = "requiredMapping";
        public const string XmlTagsElementName = "storeTag";

        /// <summary>
        /// Both lists start empty in the constructor and are replaced as a whole by SetMappings and
        /// SetTags.
        /// </summary>
        private IList<string> m_RequiredMappings;
        private IList<string> m_StoreTags;

        #region IXmlSerializable Members
        /// <summary>
        /// Gets the xml schema name for configuration file verification.
        /// </summary>
        System.Xml.Schema.XmlSchema IXmlSerializable.GetSchema()
        {
            return XmlUtils.GetSchema( typeof( NHibernateStoreConsumerConfiguration ).Assembly, XmlSchemaResourceName );
        }

        /// <summary>
        /// Gets the xml schema name for configuration file verification
        /// </summary>
        public static XmlQualifiedName GetSchema( XmlSchemaSet xs )
        {
            // Loads the same embedded schema as the instance GetSchema, adds it to the caller's
            // schema set, and names nhibernateStoreConsumer in the schemas namespace as the type.
            XmlSchema schema = XmlUtils.GetSchema( typeof( NHibernateStoreConsumerConfiguration ).Assembly, XmlSchemaResourceName );
            xs.Add( schema );
            return new XmlQualifiedName( XmlElementName, ExtensionUtils.SCHEMAS_NS );
        }

        /// <summary>
        /// Reads the nhibernateStore from intermediate XML representation
        /// </summary>
        /// <param name="reader"></param>
        void IXmlSerializable.ReadXml( XmlReader reader )
        {
            reader.MoveToContent();
            // The depth of this element is recorded so that its own end tag can be told apart from
            // the end tags of nested requiredMapping and storeTag elements.
            int depth = reader.Depth;
            // An empty element is consumed and the lists are left as they were.
            if ( reader.IsEmptyElement )
            {
                reader.Read();
                return;
            }

            // Text is expected only inside requiredMapping or storeTag. currentList stays null
            // until one of them has been seen.
            IList<string> currentList = null;
            while ( reader.Read() )
            {
                string value = reader.Value;
                // check element
                if ( reader.IsStartElement( XmlMappingsElementName ) )
                {
                    // The chosen list stays in effect through the element's text and end tag,
                    // until the next requiredMapping or storeTag start element switches it.
                    currentList = m_RequiredMappings;
                }

                if ( reader.IsStartElement( XmlTagsElementName ) )
                {
                    currentList = m_StoreTags;
                }

                // stop at the end tag of this element
                if ( reader.NodeType == XmlNodeType.EndElement && reader.Depth == depth )
                {
                    reader.ReadEndElement();
                    break;
                }

                // check values
                if ( reader.NodeType == XmlNodeType.Text )
                {
                    // Values are added to the existing lists, which are not cleared first. For
                    // example, a requiredMapping A followed by a storeTag x adds A to the mappings
                    // and x to the tags.
                    currentList.Add(value);
                }
                    
            }
        }

        /// <summary>
        /// Write the NHibernateStoreConsumer to Xml representation
        /// </summary>
        /// <param name="writer"></param>
        void IXmlSerializable.WriteXml( XmlWriter writer )
        {
            // Only the child elements are written here; the surrounding nhibernateStoreConsumer
            // element is written by the caller. Each value becomes its own element in the schemas
            // namespace.
            foreach ( string tag in m_StoreTags )
            {
                writer.WriteElementString( XmlTagsElementName, ExtensionUtils.SCHEMAS_NS, tag );
            }
            foreach ( string mapping in m_RequiredMappings )
            {
                writer.WriteElementString( XmlMappingsElementName, ExtensionUtils.SCHEMAS_NS, mapping );
            }
        }
        #endregion

        public string XmlSchemaNamespace
        {
            get { return ExtensionUtils.SCHEMAS_NS; }
        }

        string ITypedXmlSerializable.XmlTypeName
        {
            get { return XmlTypeName; }
        }

        string ITypedXmlSerializable.XmlElementName
        {
            get { return XmlElementName; }
        }

        public NHibernateStoreConsumerConfiguration()
        {
            m_StoreTags = new List<string>();
            m_RequiredMappings = new List<string>();
        }

        internal void SetMappings(IList<string> mappings)
        {
            // The list is copied, so later changes to the caller's list do not reach this
            // configuration.
            m_RequiredMappings = new List<string>( mappings );
        }

        internal void SetTags(IList<string> tags)
        {
            m_StoreTags = new List<string>( tags );
        }

        public IList<string> RequiredMappings
        {
            get
            {
                // Each call returns a new copy, so adding to or removing from the result leaves
                // the configuration unchanged.
                return new List<string>( m_RequiredMappings );
            }
        }

        public IList<string> StoreTags
        {
            get
            {
                return new List<string>( m_StoreTags );
            }
        }
    }
}
