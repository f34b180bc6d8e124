using System;
using System.Collections.Generic;

namespace Ixvivex.Core.Utilities.Comparer
{
    /// <summary>
    /// Builds an IEqualityComparer&lt;T&gt; from delegates. Items the equality delegate calls equal
    /// must get equal hashes, or hash sets and dictionaries will miss them.
    /// </summary>
    public sealed class EqualityComparerCallback<T> : IEqualityComparer<T>
    {
        readonly Func<T, T, bool> m_EqFunc;
        /// <summary>
        /// Without a hash delegate, T's default hash is used. That only fits when the equality test
        /// is no looser than T's own Equals: a case-insensitive string test with the default hash
        /// would put "A" and "a" in different buckets.
        /// </summary>
        readonly Func<T, int> m_HashCodeFunc;

        /// <summary>
        /// Initializes a new instance of the <see cref="EqualityComparerCallback&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="equalsFunctor">The equals functor.</param>
        public EqualityComparerCallback(Func<T, T, bool> equalsFunctor)
            : this(equalsFunctor, EqualityComparer<T>.Default.GetHashCode)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EqualityComparerCallback&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="equalsFunctor">The equals functor.</param>
        /// <param name="hashCodeFunctor">The hash code functor.</param>
        /// <exception cref="ArgumentNullException"/>
        public EqualityComparerCallback(Func<T, T, bool> equalsFunctor, Func<T, int> hashCodeFunctor)
        {
            // Both delegates are required; when both are null, the error names equalsFunctor.
            if (equalsFunctor == null || hashCodeFunctor == null)
            {
                throw new ArgumentNullException(equalsFunctor == null ? "equalsFunctor" : "hashCodeFunctor");
            }

            m_EqFunc = equalsFunctor;
            m_HashCodeFunc = hashCodeFunctor;
        }

        /// <summary>
        /// Determines whether the specified objects are equal.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns>
        ///   <c>true</c> if the specified objects are equal; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(T x, T y)
        {
            return m_EqFunc(x, y);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public int GetHashCode(T obj)
        {
            return m_HashCodeFunc(obj);
        }
    }
}
