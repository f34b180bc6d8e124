// Stand-in for Iesi.Collections.SortedSet of the old Iesi.Collections library: a set of objects kept
// in their IComparable order.
using System.Collections;
using System.Collections.Generic;

namespace Iesi.Collections
{
    public class SortedSet : Set
    {
        public SortedSet()
            : base(new SortedSet<object>(Comparer<object>.Default))
        {
        }

        public SortedSet(ICollection initialValues)
            : this()
        {
            foreach (object o in initialValues)
            {
                Add(o);
            }
        }

        protected override Set CreateEmpty()
        {
            return new SortedSet();
        }
    }
}
