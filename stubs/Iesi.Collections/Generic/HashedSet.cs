// Stand-in for Iesi.Collections.Generic.HashedSet<T> of the old Iesi.Collections library: an
// unordered typed set that is also a non-generic Iesi.Collections.ISet.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Iesi.Collections.Generic
{
    /// <summary>
    /// Iesi.Collections' HashedSet&lt;T&gt; also offers set operations such as AddAll, ContainsAll,
    /// Intersect and Minus, which this class lacks.
    /// </summary>
    public class HashedSet<T> : ISet<T>, Iesi.Collections.ISet
    {
        private readonly HashSet<T> m_Items;

        public HashedSet()
        {
            m_Items = new HashSet<T>();
        }

        public HashedSet(ICollection<T> initialValues)
        {
            m_Items = new HashSet<T>(initialValues);
        }

        /// <summary>
        /// Adds the element; false if the set already held it.
        /// </summary>
        public bool Add(T o)
        {
            return m_Items.Add(o);
        }

        public bool Remove(T o)
        {
            return m_Items.Remove(o);
        }

        public bool Contains(T o)
        {
            return m_Items.Contains(o);
        }

        public void Clear()
        {
            m_Items.Clear();
        }

        public int Count => m_Items.Count;

        public IEnumerator<T> GetEnumerator()
        {
            return m_Items.GetEnumerator();
        }

        #region ICollection<T>
        void ICollection<T>.Add(T item)
        {
            m_Items.Add(item);
        }

        void ICollection<T>.CopyTo(T[] array, int arrayIndex)
        {
            m_Items.CopyTo(array, arrayIndex);
        }

        bool ICollection<T>.IsReadOnly => false;

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_Items.GetEnumerator();
        }
        #endregion

        #region Iesi.Collections.ISet
        bool Iesi.Collections.ISet.Add(object o)
        {
            return m_Items.Add((T)o);
        }

        bool Iesi.Collections.ISet.Remove(object o)
        {
            return o is T && m_Items.Remove((T)o);
        }

        bool Iesi.Collections.ISet.Contains(object o)
        {
            return o is T && m_Items.Contains((T)o);
        }

        bool Iesi.Collections.ISet.RemoveAll(ICollection c)
        {
            bool changed = false;
            foreach (object o in c)
            {
                changed |= o is T && m_Items.Remove((T)o);
            }

            return changed;
        }

        bool Iesi.Collections.ISet.IsEmpty => m_Items.Count == 0;

        Iesi.Collections.ISet Iesi.Collections.ISet.Union(Iesi.Collections.ISet a)
        {
            var result = new HashedSet<T>(m_Items);
            foreach (object o in a)
            {
                result.m_Items.Add((T)o);
            }

            return result;
        }

        void ICollection.CopyTo(Array array, int index)
        {
            foreach (T o in m_Items)
            {
                array.SetValue(o, index++);
            }
        }

        object ICollection.SyncRoot => this;

        bool ICollection.IsSynchronized => false;
        #endregion
    }
}
