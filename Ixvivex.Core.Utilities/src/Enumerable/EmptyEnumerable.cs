/*
 * Yields an enumerable with no items: GetEnumerator hands out one static enumerator shared by all
 * instances with the same T, which works because it holds no state and its Reset and Dispose do
 * nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Ixvivex.Core.Utilities.Enumerable
{
    public sealed class EmptyEnumerable<T> : IEnumerable<T>
    {
        static readonly EmptyEnumerator<T> m_Iter = new EmptyEnumerator<T>();

        public IEnumerator<T> GetEnumerator()
        {
            return m_Iter;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        sealed class EmptyEnumerator<TU> : IEnumerator<TU>
        {
            public TU Current
            {
                // Gives default(TU), such as null or 0, because MoveNext never moves onto an item.
                get { return default(TU); }
            }

            public void Dispose()
            {
            }

            Object IEnumerator.Current
            {
                get { return Current; }
            }

            public bool MoveNext()
            {
                return false;
            }

            public void Reset()
            {
            }
        }
    }
}
