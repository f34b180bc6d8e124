namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations
{
    public enum ValidationSeverity
    {
        /// <summary>
        /// Values rise with severity: OK is 0, Warning is 1, Error is 2.
        /// </summary>
        OK,
        Warning,
        Error,
        // The same values under the names the calculation UI uses.
        Ok = OK
    }
}
