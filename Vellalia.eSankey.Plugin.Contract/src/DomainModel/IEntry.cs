/*
 * A named, grouped entry with a color and the UnitTypeId that IUnitService resolves into units.
 */
namespace Vellalia.eSankey.Plugin.Contract.DomainModel
{
    public interface IEntry
    {
        EntryId Id { get; }
        string Name { get; }
        string GroupName { get; }
        UnitTypeId UnitTypeId { get; }
        EntryColor Color { get; }
    }
}
