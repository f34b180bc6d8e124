/*
 * Groups a property can belong to, numbered explicitly from 0 to 5.
 */
namespace Vellalia.eSankey.Calculation.DomainModel.Properties
{
    public enum PropertyGroup
    {
        Physical = 0,
        Economic = 1,
        Ecological = 2,
        Information = 3,
        Substances = 4,
        Miscellaneous = 5
    }
}
