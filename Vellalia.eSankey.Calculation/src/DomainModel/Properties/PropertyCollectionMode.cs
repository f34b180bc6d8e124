/*
 * Mode for a property collection: All, ReadOnly or ReadWrite.
 */
namespace Vellalia.eSankey.Calculation.DomainModel.Properties
{
    public enum PropertyCollectionMode
    {
        All,
        ReadOnly,
        ReadWrite,
    }
}
