using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Ixvivex.Core.Utilities.Enumerable
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Determines whether the specified enumerable is equivalent.
        /// </summary>
        /// <param name="enumerable">The enumerable.</param>
        /// <param name="other">The other.</param>
        /// <returns>
        ///   <c>true</c> if the specified enumerable is equivalent; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsEquivalent<T>(this IEnumerable<T> enumerable, IEnumerable<T> other)
        {
            // Two nulls are equivalent; null against a non-null sequence is not.
            if (enumerable == null)
                return other == null;

            if (other == null)
                return false;

            // When the two are equal by Equals, the copying and element checks are skipped.
            if (enumerable.Equals(other))
                return true;

            // Each sequence is copied once, so it is enumerated only one time and the counts can
            // be compared before any element.
            var enumerableList = enumerable.ToList();
            var otherList = other.ToList();
            // Elements are paired by position, so {1, 2} and {2, 1} are not equivalent.
            if (enumerableList.Count != otherList.Count)
                return false;

            // ReSharper disable PossibleMultipleEnumeration
            return !enumerableList.Where((item, index) => !EqualityComparer<T>.Default.Equals(item, otherList[index])).Any();
            // ReSharper restore PossibleMultipleEnumeration
        }

        /// <summary>
        /// Determines whether the specified enumerable is equivalent.
        /// </summary>
        /// <param name="enumerable">The enumerable.</param>
        /// <param name="other">The other.</param>
        /// <param name="compare">The compare.</param>
        /// <returns>
        ///   <c>true</c> if the specified enumerable is equivalent; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">compare</exception>
        public static bool IsEquivalent<T>(this IEnumerable<T> enumerable, IEnumerable<T> other, Func<T, T, bool> compare)
        {
            // compare is checked first, so a null compare throws even when both sequences are
            // null.
            if (compare == null)
                throw new ArgumentNullException("compare");

            if (enumerable == null)
                return other == null;

            if (other == null)
                return false;

            if (enumerable.Equals(other))
                return true;

            // Each pair goes to compare as (item of this sequence, item at the same index in
            // other).
            var enumerableList = enumerable.ToList();
            var otherList = other.ToList();
            if (enumerableList.Count != otherList.Count)
                return false;

            // ReSharper disable PossibleMultipleEnumeration
            return !enumerableList.Where((item, index) => !compare(item, otherList[index])).Any();
            // ReSharper restore PossibleMultipleEnumeration
        }

    }
}
