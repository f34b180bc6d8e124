/*
 * Adds SetId to IIdentifiable so the untyped id can be changed.
 */
namespace Ixvivex.Core.Runtime
{
    public interface IMutableIdentifiable : IIdentifiable
    {
        void SetId(object id);
    }
}
