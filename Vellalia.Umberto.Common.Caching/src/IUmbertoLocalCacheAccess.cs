/*
 * Object-valued cache access that adds a typed lookup and removal of every entry.
 */
namespace Vellalia.Umberto.Common.Caching
{
    public interface IUmbertoLocalCacheAccess : ICacheAccess<object>
    {
        bool TryGetValue<T>(CacheQueryParameter parameter, out T cachedValue);
        void ClearCache();
    }
}
