namespace Vellalia.eSankey.Calculation.DomainModel.Scenarios
{
    public enum ScenarioActivationType
    {
        /// <summary>
        /// Activated is 0 and so is the default.
        /// </summary>
        Activated,
        Deactivated,
        // The same values under the names the calculation UI uses.
        None = Activated
    }
}
