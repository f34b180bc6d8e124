/*
 * Adds SetId to IIdentifiable<T> so the typed id can be changed.
 */
namespace Ixvivex.Core.Runtime
{
    public interface IMutableIdentifiable<T> : IIdentifiable<T>
    {
        void SetId(T id);
    }
}
