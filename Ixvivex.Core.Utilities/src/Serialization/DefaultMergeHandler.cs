/*
 * Finds no existing entity for any deserialized one, and its Merge leaves both entities unchanged.
 */
namespace Ixvivex.Core.Utilities.Serialization
{
    public class DefaultMergeHandler : IMergeHandler
    {
        public bool TryGetExistingEntity(IXmlSerializable3 deserializedEntity, object parentOrNull, out IXmlSerializable3 existingEntity)
        {
            // The out parameter must be assigned, so it gets null to match the false result.
            existingEntity = null;
            return false;
        }

        public void Merge(IXmlSerializable3 deserializedEntity, IXmlSerializable3 existingEntity)
        {
            return;
        }
    }
}
