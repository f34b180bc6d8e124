/*
 * Describes a store provider by its id, name, description, implementation and connection string
 * helper, and converts that description to and from XML. The values are set either by the full
 * constructor or by ReadXml. The setters are private, so the values can't be changed from outside
 * afterwards. The id, implementation and connection string helper are XML attributes, while the
 * name and description are child elements read as localizable strings. WriteXml leaves out a name
 * or description that is null or empty.
 */
using System;
using System.Reflection;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Preference;
using Ixvivex.Core.Utilities;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace Ixvivex.Persistence.Internal
{
    /// <summary>
    /// Represents a NHibernateStoreProvider configuration
    /// </summary>
    [XmlRoot( "nhibernateStoreProvider", Namespace = ExtensionUtils.SCHEMAS_NS, IsNullable = false )]
    public class NHibernateStoreProviderConfiguration : ITypedXmlSerializable, IXmlSerializable, INHibernateStoreProvider, IRuntimePart, IIdentifiable<string>
    {
        public const string XmlTypeName = "NHibernateStoreProvider";
        public const string XmlElementName = "nhibernateStoreProvider";
        public const string XmlSchemaResourceName = "Ixvivex.Persistence.Schemas.NHibernateStoreProvider.xsd";

        public const string XmlIdPropertyName = "id";
        public const string XmlNamePropertyName = "name";
        public const string XmlDescriptionPropertyName = "description";
        public const string XmlImplementingClassPropertyName = "implementation";
        /// <summary>
        /// The attribute this constant names is connectionStringHelper.
        /// </summary>
        public const string XmlConnectionStringBuildePropertyName = "connectionStringHelper";

        private string m_Id;
        private string m_Name;
        private string m_Description;
        private string m_Implementation;
        private string m_ConnectionStringHelper;

        /// <summary>
        /// A parameterless constructor is required by XmlSerializer. All values stay null until
        /// ReadXml fills them.
        /// </summary>
        public NHibernateStoreProviderConfiguration()
        {
        }

        public NHibernateStoreProviderConfiguration
            ( string id, string name, string description, string implementation, string connectionStringHelper)
            : this()
        {
            // Values are assigned through the private setters, the same path ReadXml uses.
            this.Implementation = implementation;
            this.Id = id;
            this.Name = name;
            this.Description = description;
            this.ConnectionStringHelper = connectionStringHelper;
        }

        #region IXmlSerializable Members
        /// <summary>
        /// Gets the xml schema name for configuration file verification.
        /// </summary>
        System.Xml.Schema.XmlSchema IXmlSerializable.GetSchema()
        {
            return XmlUtils.GetSchema( typeof( NHibernateStoreProviderConfiguration ).Assembly, XmlSchemaResourceName );
        }

        /// <summary>
        /// Gets the xml schema name for configuration file verification
        /// </summary>
        public static XmlQualifiedName GetSchema( XmlSchemaSet xs )
        {
            // Works like the instance GetSchema, but also adds the schema to the caller's set and
            // returns nhibernateStoreProvider in the schemas namespace as the root element name.
            XmlSchema schema = XmlUtils.GetSchema( typeof( NHibernateStoreProviderConfiguration ).Assembly, XmlSchemaResourceName );
            xs.Add( schema );
            return new XmlQualifiedName( XmlElementName, ExtensionUtils.SCHEMAS_NS );
        }

        /// <summary>
        /// Reads the NHibernateStoreProvider from intermediate XML representation
        /// </summary>
        /// <param name="reader"></param>
        void IXmlSerializable.ReadXml( XmlReader reader )
        {
            // A null reader throws ArgumentNullException, and nothing is read.
            if ( reader != null )
            {
                reader.MoveToContent();
                // Attributes are read while the reader is still on the start tag, before
                // ReadStartElement moves past it. An attribute that is missing gives null.
                this.Id = reader.GetAttribute( XmlIdPropertyName );
                this.Implementation = reader.GetAttribute( XmlImplementingClassPropertyName );
                this.ConnectionStringHelper = reader.GetAttribute( XmlConnectionStringBuildePropertyName );
                // The start tag is consumed so that the following reads see the child elements.
                reader.ReadStartElement();
                // The name is read before the description, the same order in which WriteXml writes
                // them.
                this.Name = XmlUtils.ReadLocalizableStringElement( XmlNamePropertyName, ExtensionUtils.SCHEMAS_NS, reader, true );
                this.Description = XmlUtils.ReadLocalizableStringElement( XmlDescriptionPropertyName,
                    ExtensionUtils.SCHEMAS_NS, reader, true );
                // Consumes this element's closing tag, leaving the reader after the element.
                reader.ReadEndElement();
            }
            else
            {
                throw new ArgumentNullException( "reader" );
            }
        }

        /// <summary>
        /// Write the NHibernateStoreProvider to Xml representation
        /// </summary>
        /// <param name="writer"></param>
        void IXmlSerializable.WriteXml( XmlWriter writer )
        {
            // XmlWriter needs attributes to come before any child element, so all three attributes
            // are written first.
            writer.WriteAttributeString( XmlIdPropertyName, this.Id );
            writer.WriteAttributeString( XmlImplementingClassPropertyName, this.Implementation );
            writer.WriteAttributeString( XmlConnectionStringBuildePropertyName, this.ConnectionStringHelper );
            // A null or empty name or description is left out rather than written as an empty
            // element.
            if ( !String.IsNullOrEmpty( this.Name ) )
            {
                writer.WriteElementString( XmlNamePropertyName, ExtensionUtils.SCHEMAS_NS, this.Name );
            }
            if ( !String.IsNullOrEmpty( this.Description ) )
            {
                writer.WriteElementString( XmlDescriptionPropertyName, ExtensionUtils.SCHEMAS_NS, this.Description );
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

        public string Id
        {
            get { return m_Id; }
            // Only the constructor and ReadXml assign these values.
            private set { m_Id = value; }
        }

        public string Name
        {
            get { return m_Name; }
            private set { m_Name = value; }
        }

        public string Description
        {
            get { return m_Description; }
            private set { m_Description = value; }
        }

        public string Implementation
        {
            get { return m_Implementation; }
            private set { m_Implementation = value; }
        }

        public string ConnectionStringHelper
        {
            get { return m_ConnectionStringHelper; }
            private set { m_ConnectionStringHelper = value; }
        }
    }
}
