// Stand-in for the non-generic Iesi.Collections.ISet of the old Iesi.Collections library: only the
// members its callers use.
using System.Collections;

namespace Iesi.Collections
{
    /// <summary>
    /// A collection of distinct objects.
    /// </summary>
    public interface ISet : ICollection
    {
        /// <summary>
        /// Adds the object; false if the set already held it.
        /// </summary>
        bool Add(object o);

        /// <summary>
        /// Removes the object; false if the set did not hold it.
        /// </summary>
        bool Remove(object o);

        bool Contains(object o);

        /// <summary>
        /// Removes every element of the given collection; true if the set changed.
        /// </summary>
        bool RemoveAll(ICollection c);

        void Clear();

        bool IsEmpty { get; }

        /// <summary>
        /// Returns a new set holding the elements of this set and of the given one; neither is changed.
        /// </summary>
        ISet Union(ISet a);
    }
}
