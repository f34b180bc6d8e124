/*
 * Delegate that domain collections call with the parent and a newly added child, both typed as
 * object.
 */
namespace Ixvivex.DomainModel.Default
{
    public delegate void SetParentOnChild(object parent, object child);
}
