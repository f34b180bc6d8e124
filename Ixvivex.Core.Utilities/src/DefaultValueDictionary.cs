/*
 * A dictionary whose indexer creates, stores and returns a value from the constructor's delegate
 * when a key is missing.
 */
using System;
using System.Collections.Generic;

namespace Ixvivex.Core.Utilities
{
	public delegate TValue InitDefaultValueDelegate<TValue>();

	public class DefaultValueDictionary<TKey, TValue> : Dictionary<TKey, TValue>
	{
		private readonly InitDefaultValueDelegate<TValue> m_DefaultValueDelegateDelegate = null;

		public TValue this[TKey key]
		{
			get
			{
				TValue result;
				if (TryGetValue(key, out result) == false)
				{
					if (m_DefaultValueDelegateDelegate == null)
						throw new InvalidOperationException("No method given to initialize a default value. Please use the DefaultValueDictionary(InitDefaultValue<TValue>) ctor.");

					result = m_DefaultValueDelegateDelegate();
					// Because the new value is stored, later reads of the same key return it
					// without calling the delegate again. This indexer hides the base one rather
					// than overriding it, so reads through a Dictionary reference skip this
					// behavior.
					base[key] = result;
				}
				return result;
			}
			set
			{
				base[key] = value;
			}
		}

		public DefaultValueDictionary(InitDefaultValueDelegate<TValue> d)
		{
			if (d == null)
				throw new ArgumentNullException("d");

			m_DefaultValueDelegateDelegate = d;
		}
	}
}
