/*
 * Simulation method setting: either None or EulerCauchy.
 */
namespace Vellalia.eSankey.Calculation.DomainModel.Options
{
    public enum SimulationMethod
    {
        None,
        EulerCauchy
    }
}
