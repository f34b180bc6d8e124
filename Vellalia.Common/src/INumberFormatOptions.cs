/*
 * Contract for number formatting settings: a format kind, a maximum length, a digit count,
 * separator and rounding flags, and a call that saves them.
 */
namespace Vellalia.Common
{
    /// <summary>
    /// Summary description for INumberFormatOptions.
    /// </summary>
    public interface INumberFormatOptions
    {
        TNumberFormat NumberFormat { get; set; }
        int MaximumLength { get; set; }
        int Digits { get; set; }
        bool ThousandSeparator { get; set; }
        bool RoundToSignificantDigits { get; set; }

        void SaveValues();
    }
}
