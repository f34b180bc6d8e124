using System;
using System.Collections.Generic;
using System.Xml;
using Ixvivex.Core.Utilities.Properties;
using Ixvivex.Core.Utilities.Serialization.Extensions;

namespace Ixvivex.Core.Utilities.Serialization
{
    /// <summary>
    /// This class can store XmlSerializable objects (Key is string value). Useful if Key is not an Id (i.e. used typically for dynamic assignments)
    /// </summary>
    public class SerializationDictionary : IXmlSerializable3
    {
        #region Member Variables

        private readonly Dictionary<string, IXmlSerializable3> m_InternalDictionary =
            new Dictionary<string, IXmlSerializable3>();

        private readonly CreateInstance m_CreateInstanceDelegate;

        #endregion

        #region Construction

        /// <summary>
        /// Creates a <see cref="SerializationDictionary"/> object.
        /// </summary>
        public SerializationDictionary() : this(null) { }

        /// <summary>
        /// Creates a <see cref="SerializationDictionary"/> object.
        /// </summary>
        public SerializationDictionary(CreateInstance createInstanceDelegate)
        {
            // May be null; writing works without it, but reading throws.
            m_CreateInstanceDelegate = createInstanceDelegate;
        }

        #endregion

        #region Protected Properties

        /// <summary>
        /// Same instance as the field, so changes a subclass makes here are what gets written.
        /// </summary>
        protected IDictionary<string, IXmlSerializable3> InternalDictionary
        {
            get { return m_InternalDictionary; }
        }

        #endregion

        #region Dictionary Methods

        public void Add(string key, IXmlSerializable3 serializableObject)
        {
            m_InternalDictionary.Add(key, serializableObject);
        }

        public void Remove(string key)
        {
            m_InternalDictionary.Remove(key);
        }

        public bool ContainsKey(string key)
        {
            return m_InternalDictionary.ContainsKey(key);
        }

        public bool TryGetValue(string key, out IXmlSerializable3 serializableObject)
        {
            return m_InternalDictionary.TryGetValue(key, out serializableObject);
        }

        public IXmlSerializable3 this[string key]
        {
            get { return m_InternalDictionary[key]; }
            set { m_InternalDictionary[key] = value; }
        }

        #endregion

        #region IXmlSerializable Members

        /// <summary>
        /// Reads the xml elements in order to deserialize the <see cref="SerializationDictionary"/> object.
        /// </summary>
        /// <param name="reader">The xml reader stream.</param>
        /// <param name="deserializer">The Library deserializing the Client side object.</param>
        public virtual void ReadXmlElements(XmlReader reader, IXmlDeserializer deserializer)
        {
            //Clear the internal dictionary first!
            m_InternalDictionary.Clear();

            // A delegate is used to instancete the object, and wire up the appropriate deserializer.
            if (null == m_CreateInstanceDelegate)
            {
                // The dictionary was already cleared above, so a failed read leaves it empty.
                var message = Resources.ReadXmlElementsDelegateIsNull;
                throw new Exception(message);
            }

            // Reads consecutive entry elements and stops at the first other node, such as the
            // closing tag; no entries gives an empty dictionary.
            while (reader.IsStartElement("entry"))
            {
                // Attributes must be read before ReadStartElement moves past the start tag. Either
                // may be null if the attribute is absent.
                string key = reader.GetAttribute("key");
                string typeStr = reader.GetAttribute("type");

                reader.ReadStartElement();

                // Receives the full type name written in WriteXmlElements, not an
                // assembly-qualified one.
                IXmlSerializable3 serializableObject = m_CreateInstanceDelegate(typeStr, deserializer);

                // Deserialize the Client side object. (or core)
                deserializer.ReadElement(serializableObject, serializableObject.TagName, true);

                reader.ReadEndElement();

                // Add throws on a duplicate or null key, so each key may appear only once in the
                // XML.
                m_InternalDictionary.Add(key, serializableObject);
            }
        }

        /// <summary>
        /// Reads the xml attributes in order to deserialize the <see cref="SerializationDictionary"/> object (none needed).
        /// </summary>
        /// <param name="reader">The xml reader stream.</param>
        /// <param name="deserializer">The Library deserializing the Client side object.</param>
        public virtual void ReadXmlAttributes(XmlReader reader, IXmlDeserializer deserializer)
        {
        }

        /// <summary>
        /// Writes the xml elements.
        /// </summary>
        /// <param name="writer">The xml writer stream.</param>
        /// <param name="serializer">The <see cref="IXmlSerializer" /> object.</param>
        public void WriteXmlElements(XmlWriter writer, IXmlSerializer serializer)
        {
            foreach (KeyValuePair<string, IXmlSerializable3> kvp in m_InternalDictionary)
            {
                // Key and type go on the wrapper before any child content, since attributes cannot
                // follow content.
                writer.WriteStartElement("entry");
                writer.WriteAttributeString("key", kvp.Key);

                // FullName omits the assembly, so the factory must resolve types from that name
                // alone.
                Type type = kvp.Value.GetInstanceType();
                string typeName = type.FullName;

                writer.WriteAttributeString("type", typeName);

                // Serialize the Client side (or core) serializable object!
                serializer.WriteElement(kvp.Value, kvp.Value.TagName, true);

                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Writes the xml attributes (none needed).
        /// </summary>
        /// <param name="writer">The xml writer stream.</param>
        /// <param name="serializer">The <see cref="IXmlSerializer" /> object.</param>
        public virtual void WriteXmlAttributes(XmlWriter writer, IXmlSerializer serializer)
        {
        }

        public string TagName { get { return "SerializationDictionary"; } }

        public string Schema
        {
            get { return string.Empty; }
        }

        public string Namespace { get; set; }

        public bool IsIdObject { get { return false; } }

        public IDictionary<string, string> TransformationForNamespace { get { return null; } }

        public Type InstanceType
        {
            // Runtime type, so subclasses report themselves.
            get { return GetType(); }
        }

        /// <summary>
        /// type is the raw type attribute value, possibly null.
        /// </summary>
        public delegate IXmlSerializable3 CreateInstance(string type, IXmlDeserializer deserializer);

        #endregion
    }
}
