namespace Vellalia.eSankey.Calculation.DomainModel.Units
{
    /// <summary>
    /// Like the other repositories here, unit lookups are scoped by a model id.
    /// </summary>
    public interface IUnitRepository
    {
        /// <summary>
        /// Tries to get the basic unit of type <paramref name="unitTypeId"/>
        /// </summary>
        /// <param name="unitTypeId">The id of the unit whose basic unit is to be calculated</param>
        /// <param name="basicUnit">Is returned when the method returns true</param>
        bool TryGetBasicUnit(ModelId modelId, UnitTypeId unitTypeId, out Unit basicUnit);
    }
}
