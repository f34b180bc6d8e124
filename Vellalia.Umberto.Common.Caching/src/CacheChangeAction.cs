/*
 * Two kinds of cache change: updating an entry or deleting it.
 */
namespace Vellalia.Umberto.Common.Caching
{
    internal enum CacheChangeAction
    {
        Update,
        Delete
    }
}
