/*
 * Two modeling approaches: sequential modular, with or without tearing.
 */
namespace Vellalia.eSankey.Calculation.DomainModel.Options
{
    public enum ModelingApproach
    {
        SequentialModularApproach,
        SequentialModularWithoutTearing
    }
}
