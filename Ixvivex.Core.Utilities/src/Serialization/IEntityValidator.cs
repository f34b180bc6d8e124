/*
 * Checks a deserialized entity with IsValid and updates it using its parent, which may be null.
 */
namespace Ixvivex.Core.Utilities.Serialization
{
    public interface IEntityValidator 
    {
        bool IsValid(IXmlSerializable3 deserializedEntity);
        void Update(IXmlSerializable3 deserializedEntity, object parentOrNull);
    }
}
