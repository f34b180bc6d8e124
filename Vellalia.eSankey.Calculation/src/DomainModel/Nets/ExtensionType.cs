/*
 * Kinds of extension, with four distinct values numbered 0 to 3.
 */
namespace Vellalia.eSankey.Calculation.DomainModel.Nets
{
    public enum ExtensionType
    {
        ESankey_No_Extension = 0,
        ESankey_Calculation = 1,
        Umberto_Efficiency = 2,
        Umberto_Universal = 3,
        // The same values under the names the calculation UI uses.
        None = ESankey_No_Extension,
        Nothing = ESankey_No_Extension,
        NoExtension = ESankey_No_Extension,
        /// <summary>
        /// Standard, Material and Physical all equal 1, so converting such a value to a string may
        /// give any one of the three names.
        /// </summary>
        Standard = ESankey_Calculation,
        Material = ESankey_Calculation,
        Physical = ESankey_Calculation,
        Design = Umberto_Efficiency
    }
}
