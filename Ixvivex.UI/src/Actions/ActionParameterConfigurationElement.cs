/*
 * Holds one action parameter's id, name, value, type id and optional flag and maps them to and
 * from the attributes of an actionParameter XML element through IXmlSerializable. An instance is
 * filled either by the internal constructor or by the parameterless constructor followed by
 * ReadXml. After that, the IParameterConfiguration properties just return the stored fields.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using Ixvivex.Core.Runtime.Parameterization;

namespace Ixvivex.UI.Actions {

    [Serializable]
    [XmlRoot( "actionParameter", Namespace = XmlNamespace, IsNullable = false )]
    public class ActionParameterConfigurationElement : IParameterConfiguration, IXmlSerializable {
        public const string XmlNamespace = "http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd";
        public const string XmlSchemaResource = "Ixvivex.Core.Runtime.Schemas.ParameterConfiguration.xsd";

        private string m_Id;
        private string m_Name;
        private string m_Values;
        private string m_TypeId;
        private bool m_Optional;

        public ActionParameterConfigurationElement() { }

        internal ActionParameterConfigurationElement( string id, string name, string value, string typeid, bool optional ) {
            m_Id = id;
            m_Name = name;
            m_Values = value;
            m_TypeId = typeid;
            m_Optional = optional;
        }

        public XmlSchema GetSchema() {
            throw new NotImplementedException();
        }

        public void ReadXml( XmlReader reader ) {
            m_Id = reader.GetAttribute( "id" );
            m_Name = reader.GetAttribute( "name" );
            m_Values = reader.GetAttribute( "value" );
            m_TypeId = reader.GetAttribute( "typeId" );
            // TryParse ignores case, so "true" or "True" set the flag; a missing attribute or
            // other text such as "1" leaves it false.
            Boolean.TryParse( reader.GetAttribute( "optional" ), out m_Optional );

            // An empty element is consumed by its start tag alone. A non-empty one must reach its
            // end tag right after the start tag for ReadEndElement to succeed.
            if ( reader.IsEmptyElement ) {
                reader.ReadStartElement( "actionParameter" );
            } else {
                reader.ReadStartElement( "actionParameter" );
                reader.ReadEndElement();
            }
        }

        public void WriteXml( XmlWriter writer ) {
            // Only attributes are written; the enclosing element is opened and closed by the
            // caller of WriteXml.
            writer.WriteAttributeString( "id", m_Id );
            writer.WriteAttributeString( "name", m_Name );
            writer.WriteAttributeString( "value", m_Values );
            writer.WriteAttributeString( "typeId", m_TypeId );
            // XmlConvert writes lowercase "true" or "false", which the TryParse in ReadXml reads
            // back.
            writer.WriteAttributeString( "optional", XmlConvert.ToString( m_Optional ) );
        }


        public string Id {
            get { return m_Id; }
        }

        public string Name {
            get { return m_Name; }
        }

        public string Value {
            get { return m_Values; }
        }

        public string TypeId {
            get { return m_TypeId; }
        }

        public bool Optional {
            get { return m_Optional; }
        }
    }
}
