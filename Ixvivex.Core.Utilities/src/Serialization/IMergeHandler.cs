/*
 * Finds an existing entity that matches a deserialized one, using the parent when one is given,
 * and then merges the two.
 */
namespace Ixvivex.Core.Utilities.Serialization
{
    public interface IMergeHandler
    {
        bool TryGetExistingEntity(IXmlSerializable3 deserializedEntity, object parentOrNull, out IXmlSerializable3 existingEntity);
        void Merge(IXmlSerializable3 deserializedEntity, IXmlSerializable3 existingEntity);
    }
}
