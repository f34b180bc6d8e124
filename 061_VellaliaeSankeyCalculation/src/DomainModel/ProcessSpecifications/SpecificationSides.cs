namespace Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications
{
    public enum SpecificationSides
    {
        Input,
        Output,
        /// <summary>
        /// None is 2, not 0. The default value is Input.
        /// </summary>
        None
    }
}
