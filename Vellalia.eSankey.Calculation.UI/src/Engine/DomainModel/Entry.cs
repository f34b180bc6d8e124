using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.Units;

namespace Vellalia.eSankey.Calculation.Engine.DomainModel
{
    /// <summary>
    /// The entry of a calculated flow and the unit its quantity is given in.
    /// </summary>
    public class Entry
    {
        public Entry(EntryId id, UnitId unitId)
        {
            Id = id;
            UnitId = unitId;
        }

        public EntryId Id { get; }
        public UnitId UnitId { get; }
    }
}
