namespace Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications
{
    public enum SpecificationSides
    {
        Input,
        Output,
        /// <summary>
        /// None is 2, not 0. The default value is Input.
        /// </summary>
        None,
        // The same values under the names the calculation UI uses.
        Inputs = Input,
        Left = Input,
        Default = Input,
        Outputs = Output,
        Right = Output,
        OtherSide = Output
    }
}
