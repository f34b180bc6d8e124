/*
 * Keeps key/value pairs in two places: a hash dictionary for lookup and a linked list for
 * insertion order. As a result, enumeration, Keys, Values and both CopyTo methods yield pairs in
 * the order their keys were first added. A third dictionary maps each key to its list node, so
 * Remove and the indexer find a pair's node without scanning the list. Add, Remove, Clear and the
 * indexer setter each update all three structures together, while Count, lookups and Contains are
 * answered by the hash dictionary alone. The nested OrderedCollection serves Keys and Values, and
 * a small struct adapts the generic enumerator to the non-generic IDictionary one.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Collections;
using System.Collections.Generic;

namespace Ixvivex.Core.Utilities
{
   /// <summary>
   /// The debugger shows only the entry count, taken from the hash dictionary.
   /// </summary>
   [DebuggerDisplay(/** @lang Text */ "Count = {Count}")]
   public sealed class OrderedDictionary<TKey, TValue>
      : IDictionary<TKey, TValue>, IDictionary
   {
      #region Private Fields (5)

      /// <summary>
      /// Holds the values for lookup and gives Count; its comparer is also given to m_KeyToNode so
      /// both agree on which keys are equal.
      /// </summary>
      private readonly Dictionary<TKey, TValue> m_Dict = null;
      /// <summary>
      /// Holds pairs in order of first insertion; updating an existing key replaces the pair inside
      /// its node, so its position does not change.
      /// </summary>
      private readonly LinkedList<KeyValuePair<TKey, TValue>> m_OrderedList = new LinkedList<KeyValuePair<TKey, TValue>>();
      /// <summary>
      /// Maps each key to its node in m_OrderedList and holds the same keys as m_Dict, so removal
      /// and updates reach the node directly.
      /// </summary>
      private readonly Dictionary<TKey, LinkedListNode<KeyValuePair<TKey, TValue>>> m_KeyToNode = null;
      private readonly OrderedCollection<TKey> m_Keys = null;
      private readonly OrderedCollection<TValue> m_Values = null;

      #endregion Private Fields

      #region Private Properties (2)

      /// <summary>
      /// A lazy iterator that reads m_OrderedList afresh on each enumeration, so the Keys view
      /// reflects later additions and removals rather than a snapshot from construction.
      /// </summary>
      private IEnumerable<TKey> OrderedKeysEnumerator
      {
         get
         {
            foreach (KeyValuePair<TKey, TValue> kvp in m_OrderedList)
            {
               yield return kvp.Key;
            }
         }
      }

      private IEnumerable<TValue> OrderedValuesEnumerator
      {
         get
         {
            foreach (KeyValuePair<TKey, TValue> kvp in m_OrderedList)
            {
               yield return kvp.Value;
            }
         }
      }

      #endregion Private Properties

      #region Constructors (6)

      public OrderedDictionary()
         : this(null, EqualityComparer<TKey>.Default)
      {
      }

      public OrderedDictionary(IEqualityComparer<TKey> comparer)
         : this(null, comparer)
      {
      }

      public OrderedDictionary(IDictionary<TKey, TValue> dictionary)
         : this(dictionary, EqualityComparer<TKey>.Default)
      {
      }

      public OrderedDictionary(IDictionary<TKey, TValue> dictionary, IEqualityComparer<TKey> comparer)
      {
         m_Dict = new Dictionary<TKey, TValue>(comparer);
         m_KeyToNode = new Dictionary<TKey, LinkedListNode<KeyValuePair<TKey, TValue>>>(comparer);
         // Entries are appended in the source's enumeration order; with a looser comparer, for
         // example a case-insensitive one over source keys "A" and "a", the second Add throws
         // ArgumentException.
         if (dictionary != null)
         {
            foreach (KeyValuePair<TKey, TValue> item in dictionary)
            {
               Add(item.Key, item.Value);
            }
         }
         // The views wrap live collections and iterators, so they are created once here and reused
         // for the object's lifetime.
         m_Keys = new OrderedCollection<TKey>(m_Dict.Keys, OrderedKeysEnumerator);
         m_Values = new OrderedCollection<TValue>(m_Dict.Values, OrderedValuesEnumerator);

      }

      public OrderedDictionary(int capacity)
         : this(capacity, EqualityComparer<TKey>.Default)
      {
      }

      /// <summary>
      /// Capacity only pre-sizes the two dictionaries; the linked list grows one node per added
      /// key.
      /// </summary>
      public OrderedDictionary(int capacity, IEqualityComparer<TKey> comparer)
      {
         m_Dict = new Dictionary<TKey, TValue>(capacity, comparer);
         m_KeyToNode = new Dictionary<TKey, LinkedListNode<KeyValuePair<TKey, TValue>>>(capacity, comparer);
         m_Keys = new OrderedCollection<TKey>(m_Dict.Keys, OrderedKeysEnumerator);
         m_Values = new OrderedCollection<TValue>(m_Dict.Values, OrderedValuesEnumerator);
      }

      #endregion Constructors

      #region Public Methods (21)

      public bool ContainsValue(TValue value)
      {
         return m_Dict.ContainsValue(value);
      }

      /// <summary>
      /// m_Dict.Add runs first, so a duplicate or null key throws before any node is appended and
      /// the list stays in step with the dictionary.
      /// </summary>
      public void Add(TKey key, TValue value)
      {
         m_Dict.Add(key, value);
         m_KeyToNode.Add(key, m_OrderedList.AddLast(new KeyValuePair<TKey, TValue>(key, value)));
      }

      public bool ContainsKey(TKey key)
      {
         return m_Dict.ContainsKey(key);
      }

      public ICollection<TKey> Keys
      {
         get
         {
            return m_Keys;
         }
      }

      /// <summary>
      /// The result of removing from m_Dict decides everything; only for a removed key is the node
      /// looked up and unlinked, which takes constant time with no list scan.
      /// </summary>
      public bool Remove(TKey key)
      {
         bool result = m_Dict.Remove(key);
         if (result)
         {
            LinkedListNode<KeyValuePair<TKey, TValue>> item = m_KeyToNode[key];
            m_KeyToNode.Remove(key);
            m_OrderedList.Remove(item);
         }
         return result;
      }

      public bool TryGetValue(TKey key, out TValue value)
      {
         return m_Dict.TryGetValue(key, out value);
      }

      public ICollection<TValue> Values
      {
         get
         {
            return m_Values;
         }
      }

      public TValue this[TKey key]
      {
         get
         {
            return m_Dict[key];
         }
         set
         {
            KeyValuePair<TKey, TValue> item = new KeyValuePair<TKey, TValue>(key, value);
            // Presence must be tested before m_Dict is written; testing afterwards would make a
            // new key look present, and m_KeyToNode[key] would throw KeyNotFoundException.
            // Example: with keys a and b, setting b replaces the pair in b's node and the order
            // stays a, b, while setting c appends it, giving a, b, c.
            if (!m_Dict.ContainsKey(key))
            {
               m_KeyToNode[key] = m_OrderedList.AddLast(item); ;
            }
            else
            {
               m_KeyToNode[key].Value = item;
            }
            m_Dict[key] = value;
         }
      }

      public void Add(KeyValuePair<TKey, TValue> item)
      {
         Add(item.Key, item.Value);
      }

      public void Clear()
      {
         m_Dict.Clear();
         m_KeyToNode.Clear();
         m_OrderedList.Clear();
      }

      /// <summary>
      /// Matches on the key and then compares the stored value with the default equality comparer
      /// of TValue.
      /// </summary>
      public bool Contains(KeyValuePair<TKey, TValue> item)
      {
         return ((ICollection<KeyValuePair<TKey, TValue>>)m_Dict).Contains(item);
      }

      public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
      {
         foreach (KeyValuePair<TKey, TValue> item in this)
         {
            array[arrayIndex++] = item;
         }
      }

      public int Count
      {
         get
         {
            return m_Dict.Count;
         }
      }

      public bool IsReadOnly
      {
         get
         {
            return ((ICollection<KeyValuePair<TKey, TValue>>)m_Dict).IsReadOnly;
         }
      }

      /// <summary>
      /// Removes only when the key is present with an equal value; for example, with a=1, Remove of
      /// (a, 2) returns false and keeps a.
      /// </summary>
      public bool Remove(KeyValuePair<TKey, TValue> item)
      {
         return Contains(item) && Remove(item.Key);
      }

      /// <summary>
      /// This is the linked list's enumerator, so changing the dictionary during enumeration makes
      /// the next MoveNext throw InvalidOperationException.
      /// </summary>
      public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
      {
         return m_OrderedList.GetEnumerator();
      }

      #endregion Public Methods

      #region IEnumerable Members (1)

      IEnumerator IEnumerable.GetEnumerator()
      {
         return GetEnumerator();
      }

      #endregion

      #region IDictionary Members (11)

      /// <summary>
      /// The casts throw InvalidCastException when the objects are not of type TKey and TValue.
      /// </summary>
      void IDictionary.Add(object key, object value)
      {
         Add((TKey)key, (TValue)value);
      }

      void IDictionary.Clear()
      {
         Clear();
      }

      bool IDictionary.Contains(object key)
      {
         return ContainsKey((TKey)key);
      }

      IDictionaryEnumerator IDictionary.GetEnumerator()
      {
         // The struct is boxed on return and reads pairs from the same insertion-ordered
         // enumerator.
         return new DictionaryEnumeratorImpl<TKey, TValue>(GetEnumerator());
      }

      bool IDictionary.IsFixedSize
      {
         get
         {
            return ((IDictionary)m_Dict).IsFixedSize;
         }
      }

      bool IDictionary.IsReadOnly
      {
         get
         {
            return IsReadOnly;
         }
      }

      ICollection IDictionary.Keys
      {
         get
         {
            return m_Keys;
         }
      }

      void IDictionary.Remove(object key)
      {
         Remove((TKey)key);
      }

      ICollection IDictionary.Values
      {
         get
         {
            return m_Values;
         }
      }

      object IDictionary.this[object key]
      {
         get
         {
            return this[(TKey)key];
         }
         set
         {
            this[(TKey)key] = (TValue)value;
         }
      }

      #endregion

      #region ICollection Members (4)

      /// <summary>
      /// Writes DictionaryEntry items, not KeyValuePair, in insertion order, so the target array's
      /// element type must accept DictionaryEntry.
      /// </summary>
      void ICollection.CopyTo(Array array, int index)
      {
         foreach (KeyValuePair<TKey, TValue> item in m_OrderedList)
         {
            array.SetValue(new DictionaryEntry(item.Key, item.Value), index++);
         }
      }

      int ICollection.Count
      {
         get
         {
            return Count;
         }
      }

      /// <summary>
      /// Synchronization information is that of the inner hash dictionary.
      /// </summary>
      bool ICollection.IsSynchronized
      {
         get
         {
            return (m_Dict as ICollection).IsSynchronized;
         }
      }

      object ICollection.SyncRoot
      {
         get
         {
            return (m_Dict as ICollection).SyncRoot;
         }
      }

      #endregion

      #region Private Classes (2)

      #region DictionaryEnumeratorImpl<TK, TV> (1)

      /// <summary>
      /// Key, Value and Current all read the wrapped enumerator's current pair, so they are
      /// meaningful only after MoveNext has returned true.
      /// </summary>
      private struct DictionaryEnumeratorImpl<TK, TV>
         : IDictionaryEnumerator
      {
         #region Private Fields (1)

         private IEnumerator<KeyValuePair<TK, TV>> m_Iter;

         #endregion Private Fields

         #region Constructors (1)

         public DictionaryEnumeratorImpl(IEnumerator<KeyValuePair<TK, TV>> iter)
         {
            m_Iter = iter;
         }

         #endregion Constructors

         #region IDictionaryEnumerator Members (3)

         DictionaryEntry IDictionaryEnumerator.Entry
         {
            get
            {
               // Goes through Current, which builds a fresh DictionaryEntry from the current pair.
               return (DictionaryEntry)((IDictionaryEnumerator)this).Current;
            }
         }

         object IDictionaryEnumerator.Key
         {
            get
            {
               return m_Iter.Current.Key;
            }
         }

         object IDictionaryEnumerator.Value
         {
            get
            {
               return m_Iter.Current.Value;
            }
         }

         #endregion

         #region IEnumerator Members (3)

         object IEnumerator.Current
         {
            get
            {
               return new DictionaryEntry(m_Iter.Current.Key, m_Iter.Current.Value);
            }
         }

         bool IEnumerator.MoveNext()
         {
            return m_Iter.MoveNext();
         }

         void IEnumerator.Reset()
         {
            m_Iter.Reset();
         }

         #endregion

      }

      #endregion

      #region OrderedCollection<T> (1)

      /// <summary>
      /// Count, Contains, IsReadOnly, Add, Clear and Remove go to the wrapped dictionary
      /// collection, while enumeration and both CopyTo methods follow the linked-list iterator.
      /// </summary>
      [DebuggerDisplay(/** @lang Text */ "Count = {Count}")]
      private sealed class OrderedCollection<T>
         : ICollection<T>, ICollection
      {
         #region Private Fields (2)

         private ICollection<T> m_Values;
         private IEnumerable<T> m_Iter;

         #endregion Private Fields

         #region Constructors (1)

         public OrderedCollection(ICollection<T> values, IEnumerable<T> iter)
         {
            m_Values = values;
            m_Iter = iter;
         }

         #endregion Constructors

         #region Public Methods (7)

         public void Add(T item)
         {
            m_Values.Add(item);
         }

         public void Clear()
         {
            m_Values.Clear();
         }

         public bool Contains(T item)
         {
            return m_Values.Contains(item);
         }

         /// <summary>
         /// Goes through this class's own enumerator, so items come in insertion order rather than
         /// the dictionary's internal order.
         /// </summary>
         public void CopyTo(T[] array, int arrayIndex)
         {
            foreach (T item in this)
            {
               array[arrayIndex++] = item;
            }
         }

         public int Count
         {
            get
            {
               return m_Values.Count;
            }
         }

         public bool IsReadOnly
         {
            get
            {
               return m_Values.IsReadOnly;
            }
         }

         public bool Remove(T item)
         {
            return m_Values.Remove(item);
         }

         #endregion Public Methods

         #region IEnumerable<T> Members (1)

         /// <summary>
         /// Each call starts a new pass of the lazy iterator over the current contents of the list.
         /// </summary>
         public IEnumerator<T> GetEnumerator()
         {
            return m_Iter.GetEnumerator();
         }

         #endregion

         #region IEnumerable Members (1)

         System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
         {
            return GetEnumerator();
         }

         #endregion

         #region ICollection Members (4)

         void ICollection.CopyTo(Array array, int index)
         {
            // Each item is boxed to object before SetValue writes it at successive indexes.
            using (var iter = GetEnumerator())
               while (iter.MoveNext())
               {
                  object value = iter.Current;
                  array.SetValue(value, index++);
               }
         }

         int ICollection.Count
         {
            get
            {
               return Count;
            }
         }

         bool ICollection.IsSynchronized
         {
            get
            {
               return (m_Values as ICollection).IsSynchronized;
            }
         }

         object ICollection.SyncRoot
         {
            get
            {
               return (m_Values as ICollection).SyncRoot;
            }
         }

         #endregion
      }

      #endregion
      #endregion
   }
}
