/*
 * Immutable key that identifies one cached entry by a domain object id plus three optional
 * strings. Because it is a struct with no equality override, the dictionary in
 * TransactedCacheActionHandler compares keys by the default field-by-field struct equality.
 */
using System;
using System.Text;

namespace Vellalia.Umberto.Common.Caching
{
    public struct CacheQueryParameter
    {
        private readonly int m_DomainObjectId;
        private readonly string m_Discriminator;
        private readonly string m_Context;
        private readonly string m_Key;

        public CacheQueryParameter(int domainObjectId, string discriminator, string context, string key)
        {
            m_DomainObjectId = domainObjectId;
            m_Discriminator = discriminator;
            m_Context = context;
            m_Key = key;
        }

        public int DomainObjectId => m_DomainObjectId;
        public string Discriminator => m_Discriminator;
        public string Context => m_Context;
        public string Key => m_Key;

        /// <summary>
        /// Null or empty parts are left out, so new CacheQueryParameter(7, "A", null, "k") prints
        /// "DomainObjectId: 7, Discriminator: A, Key: k".
        /// </summary>
        public override string ToString()
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.AppendFormat("DomainObjectId: {0}", DomainObjectId);

            if (!String.IsNullOrEmpty(Discriminator))
                stringBuilder.AppendFormat(", Discriminator: {0}", Discriminator);

            if (!String.IsNullOrEmpty(Context))
                stringBuilder.AppendFormat(", Context: {0}", Context);

            if (!String.IsNullOrEmpty(Key))
                stringBuilder.AppendFormat(", Key: {0}", Key);

            return stringBuilder.ToString();
        }
    }
}
