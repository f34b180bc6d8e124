/*
 * Holds one cached value together with the object id, discriminator, context and key it belongs
 * to. The constructor rejects missing identifiers and a null value.
 */
using System;

namespace Vellalia.Umberto.Common.Caching
{
    public class CachedValue<TValue>
    {
        private readonly int m_ObjectId;
        private readonly string m_Discriminator;
        private readonly string m_Context;
        private readonly string m_Key;

        public CachedValue(int objectId, string discriminator, string context, string key, TValue value)
        {
            // An empty string is rejected too, and it also throws ArgumentNullException rather
            // than ArgumentException.
            if (string.IsNullOrEmpty(discriminator))
                throw new ArgumentNullException("discriminator");

            if (string.IsNullOrEmpty(context))
                throw new ArgumentNullException("context");

            if (string.IsNullOrEmpty(key))
                throw new ArgumentNullException("key");

            // For a non-nullable value type this comparison is always false, so only null
            // references and null nullables are rejected.
            if (value == null)
                throw new ArgumentNullException("value");

            m_ObjectId = objectId;
            m_Discriminator = discriminator;
            m_Context = context;
            m_Key = key;
            Value = value;
        }

        public int ObjectId => m_ObjectId;
        public string Discriminator => m_Discriminator;
        public string Context => m_Context;
        public string Key => m_Key;
        public TValue Value { get; private set; }
    }
}
