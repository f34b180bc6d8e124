/*
 * Holds the single string passed to the constructor, exposed read-only as UnitTypesAndUnits.
 */
namespace Vellalia.eSankey.Calculation.UI.SiUnits
{
    public class SiUnitsModel
    {
        public SiUnitsModel(string unitTypesAndUnits)
        {
            UnitTypesAndUnits = unitTypesAndUnits;
        }

        public string UnitTypesAndUnits { get; }
    }
}
