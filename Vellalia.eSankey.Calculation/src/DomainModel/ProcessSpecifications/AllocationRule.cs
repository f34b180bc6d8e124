namespace Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications
{
    public enum AllocationRule
    {
        Physical,
        Economic,
        Property,
        /// <summary>
        /// Undefined is fixed at 4 while the others are 0, 1 and 2. No member has the value 3.
        /// </summary>
        Undefined = 4,
        // The same values under the names the calculation UI uses.
        DefaultAllocation = Physical,
        PropertyBased = Property
    }
}
