namespace Vellalia.Umberto.Common.Caching
{
    /// <summary>
    /// Lets a caller test a query parameter and build its byte-array value.
    /// </summary>
    public interface IUmbertoCacheProvider
    {
        bool CanHandle(CacheQueryParameter parameter);

        byte[] CreateCacheValue(CacheQueryParameter parameter);
    }
}
