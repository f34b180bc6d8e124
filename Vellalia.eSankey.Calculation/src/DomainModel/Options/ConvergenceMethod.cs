namespace Vellalia.eSankey.Calculation.DomainModel.Options
{
    /// <summary>
    /// Wegstein is 0 and so is the default.
    /// </summary>
    public enum ConvergenceMethod
    {
        Wegstein,
        DirectSubstitution,
        Broyden,
        // The same values under the names the calculation UI uses.
        ClassicWegstein = Wegstein

    }
}
