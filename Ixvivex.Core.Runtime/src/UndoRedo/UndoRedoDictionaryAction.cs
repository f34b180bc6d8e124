/*
 * Records one add, removal or replacement of a single dictionary key, and reverses or repeats it.
 * Undo applies the inverse operation with the old value, and Redo repeats the operation with the
 * new value. The dictionary must be in the matching state, e.g. the key must be absent for Undo of
 * a Remove, since IDictionary.Add rejects an existing key.
 */
using System;
using System.Collections.Generic;

namespace Ixvivex.Core.Runtime.UndoRedo
{
	public class UndoRedoDictionaryAction<TKey, TValue> : IUndoRedoAction
	{
		private readonly TKey m_Key;
		private readonly TValue m_OldValue;
		private readonly TValue m_NewValue;
		private readonly DictionaryModification m_DictionaryModification;
		private readonly IDictionary<TKey, TValue> m_Dictionary;

		public UndoRedoDictionaryAction(TKey key, TValue oldValue, TValue newValue, DictionaryModification dictionaryModification, IDictionary<TKey, TValue> dictionary)
		{
			if (dictionary == null)
				throw new ArgumentNullException("dictionary");

			m_Key = key;
			m_OldValue = oldValue;
			m_NewValue = newValue;
			m_DictionaryModification = dictionaryModification;
			m_Dictionary = dictionary;
		}

		public void Undo()
		{
			// Example for Modify of key "a" from 1 to 2: Undo sets a = 1, and Redo sets a = 2.
			switch (m_DictionaryModification)
			{
				case DictionaryModification.Add:
					m_Dictionary.Remove(m_Key);
					break;
				case DictionaryModification.Remove:
					m_Dictionary.Add(m_Key, m_OldValue);
					break;
				case DictionaryModification.Modify:
					m_Dictionary[m_Key] = m_OldValue;
					break;
				default: throw new InvalidOperationException("Detected invalid DictionaryModification type.");
			}
		}

		public void Redo()
		{
			switch (m_DictionaryModification)
			{
				case DictionaryModification.Add:
					m_Dictionary.Add(m_Key, m_NewValue);
					break;
				case DictionaryModification.Remove:
					m_Dictionary.Remove(m_Key);
					break;
				case DictionaryModification.Modify:
					m_Dictionary[m_Key] = m_NewValue;
					break;
				default: throw new InvalidOperationException("Detected invalid DictionaryModification type.");
			}
		}

		public IEnumerable<ISyncable> Syncable
		{
			get { return new ISyncable[0]; }
		}

		public bool Matches(object filterObject)
		{
			// Uses static object.Equals, so a null filter matches a null old or new value.
			return Equals(filterObject, m_OldValue) || Equals(filterObject, m_NewValue);
		}

		public override string ToString()
		{
			// Produces e.g. "Dictionary operation: Modify [a: 1 -> 2]".
			return String.Format("Dictionary operation: {0} [{1}: {2} -> {3}]", m_DictionaryModification, m_Key, m_OldValue, m_NewValue);
		}
	}
}
