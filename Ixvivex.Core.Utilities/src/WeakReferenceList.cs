/*
 * Keeps an ordered list of items without keeping them alive: each item is stored as a
 * WeakReference in an inner List, and reads turn a collected item into default(T). Positions and
 * Count include dead entries until RemoveDeadReferences drops them, so an index stays put while
 * items are being collected. Lookups compare targets with AreEqual. The non-generic IList and
 * ICollection members check the object's type and then forward to the generic ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Ixvivex.Core.Utilities
{
    /// <summary>
    /// This class represents a IList<T> that holds weak references to its elements.
    /// The class forwards all of its methods to an inner list, performing wrapping/unwrapping where needed.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    [ComDefaultInterface(typeof(IList<>))]
    public class WeakReferenceList<T> : IList<T>, IList, IWeakReferenceCollection
    {
        private readonly List<WeakReference> m_InnerList = new List<WeakReference>();

        private List<WeakReference> InnerList
        {
            get { return m_InnerList; }
        }

        private static bool AreEqual(object first, object second)
        {
            // Value types compare with Equals and others by reference; a dead entry's Target is
            // null, so it compares equal to a null argument.
            return first is ValueType ? Equals(first, second) : first == second;
        }

        //////////////////////////////////////////////////////////////////////
        // IEnumerable<T> Members
        //////////////////////////////////////////////////////////////////////

        public IEnumerator<T> GetEnumerator()
        {
            // Copies into a temporary list so the enumeration sees a snapshot; a dead entry yields
            // default(T), null for reference types, which keeps positions aligned with the
            // indexer.
            List<T> tempList = new List<T>();
            foreach (WeakReference wr in InnerList)
            {
                tempList.Add((T) (wr.Target ?? default(T)));
            }

            return tempList.GetEnumerator();
        }

        //////////////////////////////////////////////////////////////////////
        // IEnumerable Members
        //////////////////////////////////////////////////////////////////////

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        //////////////////////////////////////////////////////////////////////
        // ICollection<T> Members
        //////////////////////////////////////////////////////////////////////

        public void Add(T item)
        {
            // For a reference-type item this rejects null; a boxed value-type item never equals
            // null and always passes.
            if (AreEqual(item, null))
                throw new ArgumentNullException();

            InnerList.Add(new WeakReference(item));
        }

        public void Clear()
        {
            InnerList.Clear();
        }

        public bool Contains(T item)
        {
            foreach (WeakReference wr in InnerList)
            {
                // The IsAlive test stops a dead entry, whose null Target would equal a null item,
                // from making this return true.
                if (AreEqual(wr.Target, item) && (wr.IsAlive))
                    return true;
            }
            return false;
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            // Writes Count elements starting at arrayIndex with no range check of its own, so an
            // array that is too short raises the array's IndexOutOfRangeException after the
            // earlier slots have been written.
            int i = 0;
            foreach (WeakReference wr in InnerList)
            {
                array[arrayIndex + i] = (T) (wr.Target ?? default(T));
                i++;
            }
        }

        public bool Remove(T item)
        {
            // Scans a copy, and only the first entry equal to item is removed; dead entries are
            // not skipped, so a null item removes the first dead entry.
            WeakReference[] wrArray = new WeakReference[InnerList.Count];
            InnerList.CopyTo(wrArray, 0);
            foreach (WeakReference wr in wrArray)
            {
                if (AreEqual(wr.Target, item))
                {
                    InnerList.Remove(wr);
                    return true;
                }
            }
            return false;
        }

        public int Count
        {
            // Dead entries are counted too.
            get { return InnerList.Count; }
        }

        public bool IsReadOnly
        {
            get { return ((IList) InnerList).IsReadOnly; }
        }

        //////////////////////////////////////////////////////////////////////
        // IList<T> Members
        //////////////////////////////////////////////////////////////////////

        public int IndexOf(T item)
        {
            foreach (WeakReference wr in InnerList)
            {
                if (AreEqual(wr.Target, item))
                {
                    // A second pass turns the matched wrapper into its position; as in Remove, a
                    // null item matches the first dead entry.
                    return InnerList.IndexOf(wr);
                }
            }
            return -1;
        }

        public void Insert(int index, T item)
        {
            // Unlike Add, there is no null check here.
            InnerList.Insert(index, new WeakReference(item));
        }

        public void RemoveAt(int index)
        {
            InnerList.RemoveAt(index);
        }

        public T this[int index]
        {
            get { return (T) (InnerList[index].Target ?? default(T)); }
            // Replaces the wrapper, so the old item is no longer referenced by this list.
            set { InnerList[index] = new WeakReference(value); }
        }


        //////////////////////////////////////////////////////////////////////
        // IWeakReferenceCollection Members
        //////////////////////////////////////////////////////////////////////

        public void RemoveDeadReferences()
        {
            // The wrappers are copied before Clear so that the live ones can be put back in their
            // original order; the same wrapper instances are reused, and each later item's index
            // drops by the number of dead entries before it.
            WeakReference[] wrArray = new WeakReference[Count];
            InnerList.CopyTo(wrArray, 0);

            Clear();
            foreach (WeakReference wr in wrArray)
            {
                if (wr.IsAlive)
                    InnerList.Add(wr);
            }
        }

        //////////////////////////////////////////////////////////////////////
        // IList Members
        //////////////////////////////////////////////////////////////////////
        int System.Collections.IList.Add(object value)
        {
            if (!(value is T))
                throw new ArgumentException();

            Add((T) value);
            // The item was appended, so its index is the new Count minus one.
            return Count - 1;
        }

        bool System.Collections.IList.Contains(object value)
        {
            // A null value fails the is test, so this returns false.
            return value is T && Contains((T) value);
        }

        int System.Collections.IList.IndexOf(object value)
        {
            if (!(value is T))
                return -1;

            return IndexOf((T) value);
        }

        void System.Collections.IList.Insert(int index, object value)
        {
            if (!(value is T))
                throw new ArgumentException();

            Insert(index, (T) value);
        }

        void System.Collections.IList.Remove(object value)
        {
            if (value is T)
                Remove((T) value);
        }

        void System.Collections.IList.RemoveAt(int index)
        {
            RemoveAt(index);
        }

        object System.Collections.IList.this[int index]
        {
            get { return this[index]; }
            set
            {
                if (!(value is T))
                    throw new ArgumentException();

                this[index] = (T) value;
            }
        }

        //////////////////////////////////////////////////////////////////////
        // Misc ICollection Members
        //////////////////////////////////////////////////////////////////////

        public bool IsFixedSize
        {
            get { return ((IList) InnerList).IsFixedSize; }
        }

        void System.Collections.ICollection.CopyTo(Array array, int index)
        {
            // A T[] takes the typed path, where dead entries become default(T); any other array
            // receives raw Targets through SetValue, so dead entries become null there.
            if (array is T[])
            {
                CopyTo((T[]) array, index);
                return;
            }

            int i = 0;
            foreach (WeakReference wr in InnerList)
            {
                array.SetValue(wr.Target, index + i);
                i++;
            }
        }

        public object SyncRoot
        {
            get { return ((IList) InnerList).SyncRoot; }
        }

        public bool IsSynchronized
        {
            get { return ((IList) InnerList).IsSynchronized; }
        }
    }
}
