using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;

namespace Vellalia.Common
{
    [Serializable()]
    public class SerializableStringDictionary : Dictionary<string, string>, IXmlSerializable
    {

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            bool wasEmpty = reader.IsEmptyElement;
            // This moves past the wrapper start element. An empty wrapper has no end tag, so the
            // method returns here.
            reader.Read();

            if (wasEmpty)
                return;

            // Each child element name becomes a key. A repeated name makes Add throw, and the
            // closing wrapper tag is consumed after the last entry.
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                base.Add(reader.Name, reader.ReadElementString());
            }
            reader.ReadEndElement();
        }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            foreach (KeyValuePair<string, string> n in this)
            {
                // Keys must be valid XML element names, otherwise WriteElementString throws.
                writer.WriteElementString(n.Key, n.Value);
            }
        }
        #endregion
    }
}
