/*
 * Operations shared by the byte-array database store and the in-memory object store: storing,
 * deleting one or many entries, and replaying recorded old/new value pairs for undo and redo.
 */
using System.Collections.Generic;

namespace Vellalia.Umberto.Common.Caching
{
    public interface ICacheAccess<TValue>
    {
        void UndoStoreValue(CachedValue<TValue> oldCachedValue, CachedValue<TValue> newCachedValue);
        void RedoStoreValue(CachedValue<TValue> oldCachedValue, CachedValue<TValue> newCachedValue);
        void DeleteCachedValue(CacheQueryParameter parameter);
        void DeleteCachedValues(IEnumerable<CacheQueryParameter> parameters);
        void StoreValue(CacheQueryParameter parameter, TValue value);
    }
}
