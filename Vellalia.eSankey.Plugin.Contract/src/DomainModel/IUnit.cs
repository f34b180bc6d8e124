/*
 * A unit known by its UnitId and name, as returned by IUnitService.TryGetUnit.
 */
namespace Vellalia.eSankey.Plugin.Contract.DomainModel
{
    public interface IUnit
    {
        UnitId Id { get; }
        string Name { get; }
    }
}
