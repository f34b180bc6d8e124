/*
 * Typed dictionary from string keys to BaseStep objects, wrapping a Hashtable that holds every
 * entry. The public members take and return string and BaseStep. The explicit IDictionary members
 * cast their object arguments and forward to the public ones, so a wrong type raises
 * InvalidCastException. Enumeration, copying, cloning and synchronization all defer to the
 * Hashtable, so entry order is unspecified and steps are shared by reference, not duplicated.
 */
using System;
using System.Collections;
using System.Linq;

namespace Vellalia.Windows.Forms.Wizard
{
    public class WizardStepDictionary : IDictionary, ICloneable
    {
        /// <summary>
        /// Protected so that Clone and Synchronized can swap in a different table after
        /// construction; derived classes can reach it as well.
        /// </summary>
        protected Hashtable innerHash;

        public class WizardStepDictionaryEnumerator : IDictionaryEnumerator
        {
            readonly IDictionaryEnumerator m_InnerEnumerator;
            /// <summary>
            /// Enumerates the wrapped table directly, so changing the dictionary during enumeration
            /// invalidates the enumerator, as it does for a Hashtable.
            /// </summary>
            internal WizardStepDictionaryEnumerator(WizardStepDictionary enumerable)
            {
                m_InnerEnumerator = enumerable.innerHash.GetEnumerator();
            }

            public string Key { get { return (string)m_InnerEnumerator.Key; } }
            object IDictionaryEnumerator.Key { get { return Key; } }


            public BaseStep Value { get { return (BaseStep)m_InnerEnumerator.Value; } }
            object IDictionaryEnumerator.Value { get { return Value; } }

            public DictionaryEntry Entry { get { return m_InnerEnumerator.Entry; } }

            public void Reset()
            {
                m_InnerEnumerator.Reset();
            }

            public bool MoveNext()
            {
                return m_InnerEnumerator.MoveNext();
            }

            /// <summary>
            /// The non-generic Current yields a boxed DictionaryEntry, the same value as the typed
            /// Current.
            /// </summary>
            object IEnumerator.Current { get { return m_InnerEnumerator.Current; } }

            public DictionaryEntry Current { get { return Entry; } }
        }

        public WizardStepDictionary()
        {
            innerHash = new Hashtable();
        }

        public WizardStepDictionary(WizardStepDictionary original)
        {
            // Copies the entries into a new table, while the BaseStep objects themselves stay
            // shared with the original.
            innerHash = new Hashtable(original.innerHash);
        }

        public WizardStepDictionary(IDictionary dictionary)
        {
            innerHash = new Hashtable(dictionary);
        }

        public WizardStepDictionary(int capacity)
        {
            innerHash = new Hashtable(capacity);
        }

        public WizardStepDictionaryEnumerator GetEnumerator()
        {
            return new WizardStepDictionaryEnumerator(this);
        }

        IDictionaryEnumerator IDictionary.GetEnumerator()
        {
            return new WizardStepDictionaryEnumerator(this);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Remove(string key)
        {
            innerHash.Remove(key);
        }

        void IDictionary.Remove(object key)
        {
            Remove((string)key);
        }

        public bool Contains(string key)
        {
            return innerHash.Contains(key);
        }

        bool IDictionary.Contains(object key)
        {
            return Contains((string)key);
        }

        public void Clear()
        {
            innerHash.Clear();
        }

        public void Add(string key, BaseStep value)
        {
            // Throws ArgumentException when the key already exists; the indexer setter replaces
            // the value instead.
            innerHash.Add(key, value);
        }

        void IDictionary.Add(object key, object value)
        {
            Add((string)key, (BaseStep)value);
        }

        public bool IsReadOnly { get { return innerHash.IsReadOnly; } }

        public BaseStep this[string key]
        {
            // A missing key returns null rather than throwing.
            get { return (BaseStep)innerHash[key]; }
            set { innerHash[key] = value; }
        }

        object IDictionary.this[object key]
        {
            get { return this[(string)key]; }
            set { this[(string)key] = (BaseStep)value; }
        }

        public ICollection Values { get { return innerHash.Values; } }
        public ICollection Keys { get { return innerHash.Keys; } }

        public bool IsFixedSize { get { return innerHash.IsFixedSize; } }

        /// <summary>
        /// Copies DictionaryEntry items, not the bare steps, into the array.
        /// </summary>
        public void CopyTo(Array array, int index)
        {
            innerHash.CopyTo(array, index);
        }

        public void CopyTo(WizardStepDictionary wsc, int index)
        {
            // A Hashtable enumerates Keys and Values in matching order, which keeps each key
            // paired with its step. Entries before index are skipped and the rest are added to
            // wsc; with 5 entries and index 2, the third to fifth are added. Adding a key that wsc
            // already holds throws.
            var enumKeys = Keys.GetEnumerator();
            var enumValues = Values.GetEnumerator();
            var count = Count;
            //Move to the point from which copying should start
            for (var i = 0; i < index; i++)
            {
                enumKeys.MoveNext();
                enumValues.MoveNext();
            }
            for (var i = index; i < count; i++)
            {
                enumKeys.MoveNext();
                enumValues.MoveNext();
                wsc.Add(enumKeys.Current as string, enumValues.Current as BaseStep);
            }
        }

        public bool IsSynchronized { get { return innerHash.IsSynchronized; } }

        public int Count { get { return innerHash.Count; } }

        public object SyncRoot { get { return innerHash.SyncRoot; } }

        public WizardStepDictionary Clone()
        {
            // Shallow copy: a new table holding the same keys and BaseStep references.
            return new WizardStepDictionary { innerHash = (Hashtable)innerHash.Clone() };
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        public bool ContainsKey(string key)
        {
            return innerHash.ContainsKey(key);
        }

        public bool ContainsValue(BaseStep value)
        {
            return innerHash.ContainsValue(value);
        }

        public WizardStepDictionary Synchronized()
        {
            // The result wraps the same table, so changes made through either object are seen by
            // the other. Only calls made through the returned object are locked.
            return new WizardStepDictionary { innerHash = Hashtable.Synchronized(innerHash) };
        }
    }
}
