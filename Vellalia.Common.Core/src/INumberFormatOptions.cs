/*
 * Declares read-write number formatting settings: the TNumberFormat mode, maximum length, digit
 * count, thousand separator and significant-digit rounding. It also declares a SaveValues call.
 */
namespace Vellalia.Common.Core
{
    public interface INumberFormatOptions
    {
        TNumberFormat NumberFormat
        {
            get; set;
        }
        int MaximumLength
        {
            get; set;
        }
        int Digits
        {
            get; set;
        }
        bool ThousandSeparator
        {
            get; set;
        }
        bool RoundToSignificantDigits
        {
            get; set;
        }

        void SaveValues();
    }
}
