/*
 * A flow value for one entry on one arrow, tagged by its Source and given both as Quantity and as
 * QuantityInBasicUnit.
 */
namespace Vellalia.eSankey.Plugin.Contract.DomainModel
{
    public enum Source
    {
        Manual = 0,
        Computed = 1,
        LiveLink = 2
    }
    public interface IFlow
    {
        Source Source { get; }
        EntryId EntryId { get; }
        ArrowId ArrowId { get; }
        Quantified Quantity { get; }
        Quantified QuantityInBasicUnit { get; }
    }
}
