/*
 * A unit type known by its UnitTypeId and name; IEntry refers to one.
 */
namespace Vellalia.eSankey.Plugin.Contract.DomainModel
{
    public interface IUnitType
    {
        UnitTypeId Id { get; }
        string Name { get; }
    }
}
