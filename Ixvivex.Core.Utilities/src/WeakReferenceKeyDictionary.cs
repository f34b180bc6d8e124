/*
 * Maps keys to values without keeping reference-type keys alive. Each key is wrapped in a
 * WeakReference, or in a StrongReference that pins the box of a value-type key, and stored in an
 * inner Dictionary keyed by that wrapper. Every keyed operation first runs FindWeakReferenceKey, a
 * linear scan that skips dead wrappers and compares targets with AreEqual, and then uses the
 * wrapper it found to index the inner dictionary. Count, enumeration, Keys, Values, copying and
 * serialization all work on a fresh Dictionary<TKey, TValue> of the live entries built by
 * GetStrongReferenceDictionary. Dead entries stay stored until Clear or RemoveDeadReferences drops
 * them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace Ixvivex.Core.Utilities
{
    /// <summary>
    /// This class represents a dictionary that holds weak references for keys; boxed value-type
    /// keys are held strongly, as nothing else keeps their boxes alive.
    /// The class forwards all of its methods to an inner dictionary, performing wrapping/unwrapping where needed.
    /// 
    /// Most methods are written in such a way that the underlying side-effects of
    /// <see cref="Item"/> arise as expected.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    [ComDefaultInterface(typeof(IDictionary<,>))]
    public sealed class WeakReferenceKeyDictionary<TKey, TValue> : IDictionary<TKey, TValue>, IDictionary, ISerializable, IDeserializationCallback, IWeakReferenceCollection
    {

        /// <summary>The dictionary maintained by this class.</summary>
        private readonly Dictionary<WeakReference, TValue> m_InnerDictionary = new Dictionary<WeakReference, TValue>();

        private Dictionary<WeakReference, TValue> InnerDictionary
        {
            get { return m_InnerDictionary; }
        }

        private static bool AreEqual(object first, object second)
        {
            // Value types are compared with Equals on their boxes and everything else by
            // reference, so two distinct string instances holding the same text are different
            // keys, while a boxed 5 matches another boxed 5.
            return first is ValueType ? Equals(first, second) : first == second;
        }

        /// <summary>
        /// Holds a boxed value-type key strongly: nothing else refers to the box, so a plain weak
        /// reference would lose the entry at the next collection.
        /// </summary>
        private sealed class StrongReference : WeakReference
        {
            private readonly object m_Target;

            public StrongReference(object target) : base(target)
            {
                m_Target = target;
            }
        }

        private bool FindWeakReferenceKey(TKey key, out WeakReference weakReference)
        {
            // A null key is rejected here, so every member that reaches this scan throws
            // ArgumentNullException for null before the inner dictionary is touched.
            if (key == null)
                throw new ArgumentNullException();

            // The inner dictionary is keyed by wrapper objects, not by TKey, so the wrapper
            // holding an equal target has to be found before it can be indexed; wrappers whose
            // target has been collected are skipped, so a dead entry never matches and never
            // blocks Add.
            foreach (WeakReference wr in InnerDictionary.Keys)
            {
                if (wr.IsAlive && AreEqual(wr.Target, key))
                {
                    weakReference = wr;
                    return true;
                }
            }

            weakReference = null;
            return false;
        }

        private Dictionary<TKey, TValue> GetStrongReferenceDictionary()
        {
            // Builds a new dictionary on every call, so each use of Count, Keys, Values,
            // enumeration, copying or serialization costs a full pass, and the result is a
            // snapshot: changes made to it never reach this dictionary, and later changes here
            // never reach it.
            Dictionary<TKey, TValue> d = new Dictionary<TKey, TValue>();
            foreach (KeyValuePair<WeakReference, TValue> kvp in InnerDictionary)
            {
                // Only entries whose key is still alive are copied, so with three keys added and
                // one since collected, Count reports 2 while three entries remain stored.
                if (kvp.Key.IsAlive)
                    d.Add((TKey) kvp.Key.Target, kvp.Value);
            }
            return d;
        }

        //////////////////////////////////////////////////////////////////////
        // IDictionary<TKey, TValue> Members
        //////////////////////////////////////////////////////////////////////

        public bool ContainsKey(TKey key)
        {
            WeakReference wr;
            return FindWeakReferenceKey(key, out wr);
        }

        public void Add(TKey key, TValue value)
        {
            WeakReference wr;
            // A live equal key makes Add throw ArgumentException, but an entry whose key has died
            // does not count as a duplicate.
            if (FindWeakReferenceKey(key, out wr))
                throw new ArgumentException();

            // The test looks at the runtime value, so with TKey of object a boxed int gets a
            // StrongReference while a string gets a plain weak one.
            wr = key is ValueType ? new StrongReference(key) : new WeakReference(key);
            InnerDictionary.Add(wr, value);
        }

        public bool Remove(TKey key)
        {
            WeakReference wr;
            // Short-circuits, so when no live key matches, false is returned and the inner
            // dictionary is left alone.
            return FindWeakReferenceKey(key, out wr) && InnerDictionary.Remove(wr);
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            WeakReference wr;
            if (!FindWeakReferenceKey(key, out wr))
            {
                value = default(TValue);
                return false;
            }

            // Indexes with the wrapper instance found by the scan, not with the key itself.
            value = InnerDictionary[wr];
            return true;
        }

        public TValue this[TKey key]
        {
            get
            {
                TValue value;
                // A key that was never added and a key whose entry has died both end in
                // KeyNotFoundException.
                if (!TryGetValue(key, out value))
                    throw new KeyNotFoundException();

                return value;
            }
            set
            {
                WeakReference wr;
                // An existing entry is dropped first so that the duplicate check in Add passes;
                // the value is then stored under a new wrapper, and Add scans the entries a second
                // time.
                if (FindWeakReferenceKey(key, out wr))
                    InnerDictionary.Remove(wr);

                Add(key, value);
            }
        }

        public ICollection<TKey> Keys
        {
            get { return GetStrongReferenceDictionary().Keys; }
        }

        public ICollection<TValue> Values
        {
            get { return GetStrongReferenceDictionary().Values; }
        }

        public void Clear()
        {
            // Dead entries are removed along with the live ones.
            InnerDictionary.Clear();
        }

        public int Count
        {
            get { return GetStrongReferenceDictionary().Count; }
        }

        public bool IsReadOnly
        {
            // Reports the inner Dictionary's setting, which is not read-only.
            get { return ((IDictionary)InnerDictionary).IsReadOnly; }
        }

        //////////////////////////////////////////////////////////////////////
        // IDictionary Members
        //////////////////////////////////////////////////////////////////////

        ICollection IDictionary.Values
        {
            get { return GetStrongReferenceDictionary().Values; }
        }

        ICollection IDictionary.Keys
        {
            get { return GetStrongReferenceDictionary().Keys; }
        }

        bool IDictionary.Contains(object key)
        {
            // A key that is not a TKey, null included, gives false here rather than the
            // ArgumentNullException that ContainsKey throws.
            return key is TKey && ContainsKey((TKey)key);
        }

        void IDictionary.Add(object key, object value)
        {
            // A null key fails the is test and throws ArgumentException; a null value is rejected
            // the same way even when TValue is a reference type.
            if (!(key is TKey))
                throw new ArgumentException("key");

            if (!(value is TValue))
                throw new ArgumentException("value");

            Add((TKey) key, (TValue) value);
        }

        IDictionaryEnumerator IDictionary.GetEnumerator()
        {
            // Enumerates a snapshot of the live entries, so keys being collected during the
            // enumeration do not disturb it.
            return ((IDictionary) GetStrongReferenceDictionary()).GetEnumerator();
        }

        void IDictionary.Remove(object key)
        {
            // A key of another type, or null, is ignored without throwing.
            if (key is TKey)
                Remove((TKey)key);
        }

        object IDictionary.this[object key]
        {
            get
            {
                if (!(key is TKey))
                    throw new ArgumentException("key");

                return this[(TKey) key];
            }
            set
            {
                if (!(key is TKey))
                    throw new ArgumentException("key");

                if (!(value is TValue))
                    throw new ArgumentException("value");

                this[(TKey) key] = (TValue) value;
            }
        }

        bool IDictionary.IsFixedSize
        {
            get { return ((IDictionary) InnerDictionary).IsFixedSize; }
        }

        //////////////////////////////////////////////////////////////////////
        // ICollection<KeyValuePair<TKey, TValue>> Members
        //////////////////////////////////////////////////////////////////////

        void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item)
        {
            Add(item.Key, item.Value);
        }

        bool ICollection<KeyValuePair<TKey, TValue>>.Contains(KeyValuePair<TKey, TValue> item)
        {
            WeakReference wr;
            // The value is compared with AreEqual, so a reference-type value matches only the same
            // instance, not an equal copy.
            return FindWeakReferenceKey(item.Key, out wr) && AreEqual(InnerDictionary[wr], item.Value);
        }

        void ICollection<KeyValuePair<TKey, TValue>>.CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<TKey, TValue>>)GetStrongReferenceDictionary()).CopyTo(array, arrayIndex);
        }

        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            // Removes the key only when its stored value matches item.Value; this takes two scans,
            // one in Contains and one in Remove.
            return ((ICollection<KeyValuePair<TKey, TValue>>) this).Contains(item) && Remove(item.Key);
        }

        //////////////////////////////////////////////////////////////////////
        // ICollection Members
        //////////////////////////////////////////////////////////////////////

        void ICollection.CopyTo(Array array, int index)
        {
            ((ICollection)GetStrongReferenceDictionary()).CopyTo(array, index);
        }

        bool ICollection.IsSynchronized
        {
            get { return ((ICollection) InnerDictionary).IsSynchronized; }
        }

        object ICollection.SyncRoot
        {
            get { return ((ICollection)InnerDictionary).SyncRoot; }
        }

        //////////////////////////////////////////////////////////////////////
        // IEnumerable<KeyValuePair<TKey, TValue>>
        //////////////////////////////////////////////////////////////////////

        IEnumerator<KeyValuePair<TKey, TValue>> IEnumerable<KeyValuePair<TKey, TValue>>.GetEnumerator()
        {
            // Enumerates a snapshot, so this dictionary may be changed while the enumerator is in
            // use.
            return ((IDictionary<TKey, TValue>) GetStrongReferenceDictionary()).GetEnumerator();
        }

        //////////////////////////////////////////////////////////////////////
        // IEnumerable Members
        //////////////////////////////////////////////////////////////////////

        IEnumerator IEnumerable.GetEnumerator()
        {
            // Goes through the generic enumerator, so non-generic callers receive KeyValuePair
            // items rather than DictionaryEntry.
            return ((IEnumerable<KeyValuePair<TKey, TValue>>) this).GetEnumerator();
        }

        //////////////////////////////////////////////////////////////////////
        // ISerializable Members
        //////////////////////////////////////////////////////////////////////

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writes the data of a snapshot in Dictionary<TKey, TValue> form, so only live entries
            // are written.
            GetStrongReferenceDictionary().GetObjectData(info, context);
        }

        //////////////////////////////////////////////////////////////////////
        // IDeserializationCallback Members
        //////////////////////////////////////////////////////////////////////

        public void OnDeserialization(object sender)
        {
            GetStrongReferenceDictionary().OnDeserialization(sender);
        }

        //////////////////////////////////////////////////////////////////////
        // IWeakReferenceCollection Members
        //////////////////////////////////////////////////////////////////////

        public void RemoveDeadReferences()
        {
            // Every entry is copied first because Clear empties the inner dictionary that the
            // second loop reads from.
            Dictionary<WeakReference, TValue> newDictionary = new Dictionary<WeakReference, TValue>();
            foreach (KeyValuePair<WeakReference, TValue> kvp in InnerDictionary)
            {
                newDictionary.Add(kvp.Key, kvp.Value);
            }

            Clear();
            foreach (KeyValuePair<WeakReference, TValue> kvp in newDictionary)
            {
                // Only live entries are put back, through Add, which wraps each key in a new
                // wrapper; entries whose keys were collected are dropped.
                if (kvp.Key.IsAlive)
                    Add((TKey) kvp.Key.Target, kvp.Value);
            }
        }
    }
}
