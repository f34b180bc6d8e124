namespace Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications
{
    public enum InOutCellType
    {
        /// <summary>
        /// Explicit numbers from 0 to 4 keep each cell type's value fixed.
        /// </summary>
        Link = 0,
        Manual = 1,
        Expression = 2,
        LiveLink = 3,
        Tearing = 4,
        // The same values under the names the calculation UI uses.
        Value = Manual,
        ImplicitFlow = Tearing
    }
}
