/*
 * Describes a keyed cache that stores objects in three ways: through XmlSerializer, as an
 * IXmlSerializable filled in place, or as binary ISerializable. Each Try method reports a miss as
 * false.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// A per-user cache of serialized objects, stored under keys.
    /// </summary>
    public interface ICacheService
    {
        string CachePath { get; }

        bool Enabled { get; }

        bool TryGetTimeOfSerialization(string key, out DateTime result);

        bool TryXmlDeserializeWithXmlSerializer<T>(string key, out T result);

        /// <summary>
        /// Fills the instance passed in rather than returning a new one.
        /// </summary>
        bool TryXmlDeserialize<T>(string key, T instance) where T : IXmlSerializable;

        bool TryBinaryDeserialize<T>(string key, out T instance) where T : class, ISerializable;

        void BinarySerialize(string key, ISerializable instance);

        void XmlSerialize<T>(string key, T instance);

        void Delete(string key);
    }
}
