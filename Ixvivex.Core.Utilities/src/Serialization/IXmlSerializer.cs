/*
 * Writes IXmlSerializable3 objects through an XmlWriter, either from a root object to a stream
 * with WriteXml or element by element. Objects can be given integer ids, and the id of an object
 * can be looked up.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Ixvivex.Core.Utilities.Serialization
{
    public interface IXmlSerializer : IDisposable
    {
        XmlWriter Writer { get; }
        bool PersistInstanceTypes { get; set; }

        void WriteXml(IXmlSerializable3 serializableObject, Stream outputStream);
        void WriteElement(IXmlSerializable3 serializableObject);
        void WriteElement(IXmlSerializable3 serializableObject, string tagName);
        void WriteElement(IXmlSerializable3 serializableObject, string tagName, bool isRoot);
        void WriteElements<T>(IList<T> children) where T : IXmlSerializable3;

        void WriteAttribute(IXmlSerializable3 serializableObject, string attributeName, string value);
        /// <summary>
        /// This overload adds an explicit XML namespace for the attribute.
        /// </summary>
        void WriteAttribute(IXmlSerializable3 serializableObject, string attributeName, string value, string nameSpace);

        int AddObjectId(object value);
        int GetIdForObject(object value);
    }
}
