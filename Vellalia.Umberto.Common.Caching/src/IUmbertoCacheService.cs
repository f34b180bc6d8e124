/*
 * Typed cache entry point: read a value, refresh or delete an entry by parameter, and run an
 * action through InTransaction.
 */
using System;

namespace Vellalia.Umberto.Common.Caching
{
    public interface IUmbertoCacheService
    {
        T GetValue<T>(CacheQueryParameter parameter);
        void UpdateCachedValue<T>(CacheQueryParameter parameter);
        void DeleteCachedValue(CacheQueryParameter parameter);

        void InTransaction(Action action);
    }
}
