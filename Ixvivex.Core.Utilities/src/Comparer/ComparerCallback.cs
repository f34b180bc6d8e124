using System;
using System.Collections;
using System.Collections.Generic;

namespace Ixvivex.Core.Utilities.Comparer
{
    /// <summary>
    /// Adapts a Comparison&lt;T&gt; to both the generic and the non-generic comparer interfaces.
    /// </summary>
    public sealed class ComparerCallback<T> : IComparer<T>, IComparer
    {
        readonly Comparison<T> m_Comparer;

        /// <summary>
        /// Initializes a new instance of the <see cref="ComparerCallback&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="comparer">The comparer.</param>
        /// <exception cref="ArgumentNullException"/>
        public ComparerCallback(Comparison<T> comparer)
        {
            if (comparer == null)
            {
                throw new ArgumentNullException("comparer");
            }

            m_Comparer = comparer;
        }

        /// <summary>
        /// Compares the specified x.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        public int Compare(T x, T y)
        {
            return m_Comparer(x, y);
        }

        /// <summary>
        /// Compares the specified x.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <exception cref="ArgumentException"/>
        public int Compare(object x, object y)
        {
            // A null argument fails the is test and throws as well, even when T is a reference
            // type. When both arguments are wrong, the error names x.
            if (!(x is T) || !(y is T))
            {
                throw new ArgumentException(string.Format("Parameter must be of type {0}", typeof(T)), !(x is T) ? "x" : "y");
            }

            return Compare((T)x, (T)y);
        }
    }
}
