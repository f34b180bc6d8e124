namespace Vellalia.Common.Core
{
    /// <summary>Defines various handling of numbers within the application.</summary>
    public enum TNumberFormat
    {
        nfStandard = 0,
        nfFixedDigits = 1,
        /// <summary>
        /// Values are shown in exponent form.
        /// </summary>
        nfScientific = 2 //scientific notation
    }
}
