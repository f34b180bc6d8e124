/*
 * Deserializer contract that keeps merge handlers and entity validators in dictionaries keyed by
 * Type and collects unused objects in a list.
 */
using System;
using System.Collections.Generic;

namespace Ixvivex.Core.Utilities.Serialization
{
    public interface IValidatingAndMergingXmlDeserializer
    {
        IDictionary<Type, IMergeHandler> MergeHandlers { get; }
        IDictionary<Type, IEntityValidator> EntityValidators { get; }
        IList<Object> UnusedSerializableObjects { get; }

        /// <summary>
        /// The object is passed by ref so the implementation can replace it, for example with an
        /// existing entity, and reusedEntity reports whether that happened. The second overload
        /// also passes a parent.
        /// </summary>
        bool ReadElementValidatingOrReuseEntity(ref IXmlSerializable3 serializableObject, string tagName, Type typeOfSerializableObject, out bool reusedEntity);
        bool ReadElementValidatingOrReuseEntity(object parent, ref IXmlSerializable3 serializableObject, string tagName, Type typeOfSerializableObject, out bool reusedEntity);
        bool GetReferencedInstance(string tagName, out IXmlSerializable3 instance);
    }
}
