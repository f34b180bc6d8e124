/*
 * Immutable pair of a double quantity and its UnitId; neither value is checked, so a null unit is
 * accepted.
 */
namespace Vellalia.eSankey.Plugin.Contract.DomainModel
{
    public class Quantified
    {
        public Quantified(double quantity, UnitId unitId)
        {
            Quantity = quantity;
            UnitId = unitId;
        }
        
        public double Quantity { get; }
        public UnitId UnitId { get; }
    }
}
