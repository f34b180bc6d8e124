/*
 * Extends IMergeHandler with a merge that also receives the parent, which may be null, and returns
 * a sequence of objects.
 */
namespace Ixvivex.Core.Utilities.Serialization
{
    using System.Collections.Generic;

    public interface IChildrenAwareMergeHandler : IMergeHandler
    {
        IEnumerable<object> MergeAndGetUnusedChildren(IXmlSerializable3 deserializedEntity, object parentOrNull, IXmlSerializable3 existingEntity);
    }
}
