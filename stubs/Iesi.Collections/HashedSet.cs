// Stand-in for Iesi.Collections.HashedSet of the old Iesi.Collections library: an unordered set of
// objects compared by Equals/GetHashCode.
using System.Collections.Generic;

namespace Iesi.Collections
{
    public class HashedSet : Set
    {
        public HashedSet()
            : base(new HashSet<object>())
        {
        }

        protected override Set CreateEmpty()
        {
            return new HashedSet();
        }
    }
}
