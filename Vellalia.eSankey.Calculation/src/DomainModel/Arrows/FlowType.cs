/*
 * Two kinds of flow: Manual, or Calculated by a calculation.
 */
namespace Vellalia.eSankey.Calculation.DomainModel.Arrows
{
    public enum FlowType
    {
        Manual,
        Calculated
    }
}
