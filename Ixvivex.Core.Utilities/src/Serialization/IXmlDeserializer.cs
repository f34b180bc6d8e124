/*
 * Reads IXmlSerializable3 objects through an XmlReader, starting from a stream with ReadXml and
 * then element by element, and can optionally check namespaces. Objects can be registered under
 * integer ids in IdObjects and later resolved as references through GetReferencedObject or
 * GetReferencedInstance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Ixvivex.Core.Utilities.Serialization
{
    public interface IXmlDeserializer : IDisposable
    {
        XmlReader Reader { get; }
        bool CheckNamespaceOnRead { get; set; }

        void ReadXml(Stream stream, IXmlSerializable3 serializableObject);
        void ReadElement(IXmlSerializable3 serializableObject);
        void ReadElement(IXmlSerializable3 serializableObject, string tagName);
        void ReadElement(IXmlSerializable3 serializableObject, string tagName, bool isRoot);

        IXmlSerializable3 GetReferencedInstance(string tagName);

        /// <summary>
        /// The new() constraint lets implementations create a fresh T for each child element.
        /// </summary>
        void ReadElements<T>(string tagName, IList<T> children) where T : IXmlSerializable3, new();

        IDictionary<int, object> IdObjects { get; set; }
        void AddIdObject(int id, object value);
        void RemoveIdObject(int id);

        object GetReferencedObject();
        object GetReferencedObject(string attribute);
    }
}
