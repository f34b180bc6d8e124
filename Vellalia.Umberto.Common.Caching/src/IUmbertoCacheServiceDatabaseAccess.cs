/*
 * Byte-array cache access that adds a lookup returning the stored row's fields and batch storing
 * of parameter/value pairs.
 */
using System.Collections.Generic;

namespace Vellalia.Umberto.Common.Caching
{
    public interface IUmbertoCacheServiceDatabaseAccess : ICacheAccess<byte[]>
    {
        bool TryGetValue(CacheQueryParameter parameter, out CachedValue<byte[]> cachedValue);
        void StoreValues(IEnumerable<KeyValuePair<CacheQueryParameter, byte[]>> valuesToStore);
    }
}
