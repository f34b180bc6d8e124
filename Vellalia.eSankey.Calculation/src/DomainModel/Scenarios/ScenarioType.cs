namespace Vellalia.eSankey.Calculation.DomainModel.Scenarios
{
    public enum ScenarioType
    {
        /// <summary>
        /// Explicit values. Default is 0.
        /// </summary>
        Default = 0,
        Optimized = 1,
        Improved = 2,
        User_Defined = 3,
        // The same values under the names the calculation UI uses.
        None = Default,
        Report = Default
    }
}
