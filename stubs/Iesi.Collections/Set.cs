// Stand-in for the old Iesi.Collections library: common body of HashedSet and SortedSet, kept over
// a BCL set.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Iesi.Collections
{
    /// <summary>
    /// A set of objects held in a BCL set that the derived class chooses.
    /// </summary>
    public abstract class Set : ISet
    {
        private readonly ISet<object> m_Items;

        protected Set(ISet<object> items)
        {
            m_Items = items;
        }

        /// <summary>
        /// An empty set of the same kind, for Union.
        /// </summary>
        protected abstract Set CreateEmpty();

        public bool Add(object o)
        {
            return m_Items.Add(o);
        }

        public bool Remove(object o)
        {
            return m_Items.Remove(o);
        }

        public bool Contains(object o)
        {
            return m_Items.Contains(o);
        }

        public bool RemoveAll(ICollection c)
        {
            bool changed = false;
            foreach (object o in c)
            {
                changed |= m_Items.Remove(o);
            }

            return changed;
        }

        public void Clear()
        {
            m_Items.Clear();
        }

        public bool IsEmpty => m_Items.Count == 0;

        public ISet Union(ISet a)
        {
            Set result = CreateEmpty();
            result.m_Items.UnionWith(m_Items);
            foreach (object o in a)
            {
                result.m_Items.Add(o);
            }

            return result;
        }

        public int Count => m_Items.Count;

        public void CopyTo(Array array, int index)
        {
            foreach (object o in m_Items)
            {
                array.SetValue(o, index++);
            }
        }

        public object SyncRoot => this;

        public bool IsSynchronized => false;

        public IEnumerator GetEnumerator()
        {
            return m_Items.GetEnumerator();
        }
    }
}
