/*
 * Lets an object report its parent and its parent collection, each through a Try method that
 * returns false when there is none.
 */
using System.ComponentModel;

namespace Ixvivex.DomainModel.Default
{
    public interface IChild
    {
        bool TryGetParent(out IDomainBase parent);

        bool TryGetParentCollection(out IBindingList parentCollection);
    }
}
