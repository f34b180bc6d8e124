/*
 * The minimal entry data a Sankey view needs (name, unit and color), plus an interface for objects
 * that expose such an entry.
 */
using System.Drawing;

namespace Vellalia.eSankey.Calculation.DomainModel.Entries
{
    public interface ISankeyEntry
    {
        string Name { get; }
        string UnitName { get; }
        Units.UnitId UnitId { get; }
        Color Color { get; }
    }


    public interface ISankeyEntryAware
    {
        ISankeyEntry SankeyEntry { get; }
    }
}
