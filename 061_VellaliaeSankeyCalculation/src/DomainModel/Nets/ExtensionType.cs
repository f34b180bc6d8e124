namespace Vellalia.eSankey.Calculation.DomainModel.Nets
{
    public enum ExtensionType
    {
        /// <summary>
        /// Explicit numbers keep each value fixed. Zero means no extension.
        /// </summary>
        ESankey_No_Extension = 0,
        ESankey_Calculation = 1,
        Umberto_Efficiency = 2,
        Umberto_Universal = 3
    }
}
