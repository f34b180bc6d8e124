/*
 * Event data that names one changed item and the kind of change. The constructor without an item
 * accepts only Clear and Set and leaves Item at its default.
 */
using System;

namespace Ixvivex.Core.Utilities
{
	public class CollectionChangedEventArgs<T> : EventArgs
	{
		private readonly T m_Item = default(T);
		private readonly CollectionChangeType m_ChangedType = CollectionChangeType.None;

		public CollectionChangedEventArgs(T item, CollectionChangeType changedType)
		{
			// For a value type T this comparison is always false, so only null references are
			// rejected.
			if (item == null)
			{
				throw new ArgumentNullException();
			}
			m_Item = item;
			m_ChangedType = changedType;
		}

		public CollectionChangedEventArgs(CollectionChangeType changedType)
		{
			if (changedType != CollectionChangeType.Clear && changedType != CollectionChangeType.Set)
			{
				throw new InvalidOperationException("Just use this ctor for Clear and Set operations!");
			}
			m_ChangedType = changedType;
		}

		public T Item
		{
			get
			{
				return m_Item;
			}
		}

		public CollectionChangeType ChangedType
		{
			get
			{
				return m_ChangedType;
			}
		}
	}
}
