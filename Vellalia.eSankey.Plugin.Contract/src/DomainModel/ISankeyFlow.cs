/*
 * Flattened flow: a plain double quantity, unit and unit-type names as strings, a color, and the
 * IEntry it belongs to.
 */
namespace Vellalia.eSankey.Plugin.Contract.DomainModel
{
    public interface ISankeyFlow
    {
        string Name { get; }
        double Quantity { get; }
        string UnitName { get; }
        string UnitTypeName { get; }
        EntryColor NetColor { get; }
        IEntry Entry { get; }
    }
}
