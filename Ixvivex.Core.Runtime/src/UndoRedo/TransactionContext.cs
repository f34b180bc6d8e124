/*
 * Stores arbitrary values under string keys for one transaction in a dictionary. Each key can be
 * added once, and reads return the value cast to the requested type.
 */
using System;
using System.Collections.Generic;

namespace Ixvivex.Core.Runtime.UndoRedo
{
    public class TransactionContext : ITransactionContext
    {
        public bool HasData(string id)
        {
            // An empty id is rejected with ArgumentNullException as well, not only null.
            if (String.IsNullOrEmpty(id))
                throw new ArgumentNullException("id");

            return m_Data.ContainsKey(id);
        }

        public T GetData<T>(string id)
        {
            if (String.IsNullOrEmpty(id))
                throw new ArgumentNullException("id");

            if (!HasData(id))
            {
                throw new ArgumentOutOfRangeException("id",
                                                      String.Format("No data found for id {0}", id));
            }
            
            var storedData = m_Data[id];

            try
            {
                // A bool stored under a key and read as int fails the unboxing cast and is
                // reported as InvalidOperationException naming both types.
                return (T)storedData;
            }
            catch (InvalidCastException)
            {
                throw new InvalidOperationException(
                    String.Format("Cannot return data with id {0} as {1}. It is of type {2}.", id, typeof(T),
                                  storedData.GetType()));
            }
        }

        public void AddData<T>(string id, T data)
        {
            if (String.IsNullOrEmpty(id))
                throw new ArgumentNullException("id");

            // Dictionary.Add throws ArgumentException for an existing id, so values cannot be
            // overwritten.
            m_Data.Add(id, data);
        }

        private readonly IDictionary<string, Object> m_Data = new Dictionary<string, Object>();
    }
}
