using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Ixvivex.Core.Runtime.Xml.Serialization
{
    /// <summary>
    /// Base of the runtime's XML serializable objects: <see cref="IXmlSerializable.ReadXml"/> reads the whole
    /// element (attributes, then the child elements), <see cref="IXmlSerializable.WriteXml"/> writes attributes
    /// and child elements of the element its caller has started. Subclasses override the Read/Write hooks
    /// and tell their namespace, type and element name.
    /// </summary>
    [Serializable]
    public abstract class XmlSerializable : ITypedXmlSerializable
    {
        [NonSerialized]
        private ILog m_Log;

        [NonSerialized]
        private bool m_Deserializing;

        /// <summary>
        /// Gets whether the instance is being read from XML (during <see cref="ReadXml"/>).
        /// </summary>
        [XmlIgnore]
        protected bool Deserializing
        {
            get { return m_Deserializing; }
        }

        /// <summary>
        /// Gets the logger of the instance, taken from the log provider of the running platform.
        /// </summary>
        [XmlIgnore]
        protected ILog Log
        {
            get
            {
                if (m_Log == null || m_Log is NullLog)
                {
                    ILogProvider logProvider;
                    m_Log = ServiceRegistry.Instance != null && ServiceRegistry.Instance.TryGetService(out logProvider)
                                ? logProvider.GetLogger(GetType())
                                : new NullLog();
                }
                return m_Log;
            }
        }

        /// <summary>
        /// Gets the XML namespace; by default the one of the <see cref="XmlRootAttribute"/>, else the bundle
        /// namespace.
        /// </summary>
        protected virtual string GetXmlSchemaNamespace()
        {
            var root = GetXmlRootAttribute();
            return root != null && !string.IsNullOrEmpty(root.Namespace) ? root.Namespace : XmlRuntimeSchema.Base.TargetNamespace;
        }

        /// <summary>
        /// Gets the XML type name; by default the class name.
        /// </summary>
        protected virtual string GetXmlTypeName()
        {
            return GetType().Name;
        }

        /// <summary>
        /// Gets the XML element name; by default the one of the <see cref="XmlRootAttribute"/>, else the class name.
        /// </summary>
        protected virtual string GetXmlElementName()
        {
            var root = GetXmlRootAttribute();
            return root != null && !string.IsNullOrEmpty(root.ElementName) ? root.ElementName : GetType().Name;
        }

        /// <summary>
        /// Gets the XML schema; none by default.
        /// </summary>
        protected virtual XmlSchema GetXmlSchema()
        {
            return null;
        }

        /// <summary>
        /// Reads the attributes of the element the reader is positioned at.
        /// </summary>
        protected virtual void ReadXmlAttributes(XmlReader reader)
        {
        }

        /// <summary>
        /// Reads the child elements; the reader is positioned after the start tag.
        /// </summary>
        protected virtual void ReadXmlElements(XmlReader reader)
        {
        }

        protected virtual void WriteXmlAttributes(XmlWriter writer)
        {
        }

        protected virtual void WriteXmlElements(XmlWriter writer)
        {
        }

        private XmlRootAttribute GetXmlRootAttribute()
        {
            return (XmlRootAttribute)Attribute.GetCustomAttribute(GetType(), typeof(XmlRootAttribute));
        }

        #region IXmlSerializable Members

        XmlSchema IXmlSerializable.GetSchema()
        {
            return GetXmlSchema();
        }

        public void ReadXml(XmlReader reader)
        {
            m_Deserializing = true;
            try
            {
                reader.MoveToContent();
                ReadXmlAttributes(reader);

                if (reader.IsEmptyElement)
                {
                    reader.Read();
                    return;
                }

                reader.ReadStartElement();
                reader.MoveToContent();
                ReadXmlElements(reader);
                reader.ReadEndElement();
            }
            finally
            {
                m_Deserializing = false;
            }
        }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            WriteXmlAttributes(writer);
            WriteXmlElements(writer);
        }

        #endregion

        #region ITypedXmlSerializable Members

        string ITypedXmlSerializable.XmlSchemaNamespace
        {
            get { return GetXmlSchemaNamespace(); }
        }

        string ITypedXmlSerializable.XmlTypeName
        {
            get { return GetXmlTypeName(); }
        }

        string ITypedXmlSerializable.XmlElementName
        {
            get { return GetXmlElementName(); }
        }

        #endregion
    }
}
