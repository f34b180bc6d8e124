/*
 * Property category: intensive (0) or extensive (1).
 */
namespace Vellalia.eSankey.Calculation.DomainModel.Properties
{
    public enum PropertyCategory
    {
        Intensive = 0,
        Extensive = 1
    }
}
