/*
 * A string-to-string dictionary that XmlSerializer writes and reads as one child element per
 * entry, named by the key and holding the value as text.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Vellalia.Common.Core
{
    [Serializable]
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
            reader.Read(); // advance to the first item; 

            // An empty wrapper element has no end tag to consume, so the method returns right
            // after stepping past it.
            if (wasEmpty)
                return;

            while (reader.NodeType != XmlNodeType.EndElement) // end of the Dictionary
            {
                var key = reader.Name;
                var value = reader.ReadElementString();

                // Add throws on a repeated element name, so duplicate keys in the XML make the
                // read fail.
                Add(key, value);
            }
            reader.ReadEndElement();
        }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            foreach (var pair in this)
            {
                writer.WriteElementString(pair.Key, pair.Value);
            }
        }

        #endregion
    }
}
