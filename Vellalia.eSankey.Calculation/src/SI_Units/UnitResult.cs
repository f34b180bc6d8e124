namespace Vellalia.eSankey.Calculation.SI_Units
{
    /// <summary>
    /// Enumeraiton of possible results from method invocations
    /// </summary>
    public enum UnitResult
    {
        /// <summary>
        /// NoError is 0, so an unset result reads as no error.
        /// </summary>
        NoError,
        GenericError,
        FileNotFound,
        BadUnitFile,
        UnitNotFound,
        GroupNotFound,
        UnitExists,
        BadUnit,
        BadValue,
        UnitMismatch,
        ValueTooHigh,
        ValueTooLow,
        // The same values under the names the calculation UI uses.
        OK = NoError,
        NoUnitSystem = GenericError
    }
}
