namespace Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications
{
    public enum SpecificationTypes
    {
        /// <summary>
        /// This is the only member, with value 0.
        /// </summary>
        DefaultProcess,
        // The same values under the names the calculation UI uses.
        DefaultProcessSpecification = DefaultProcess
    }
}
