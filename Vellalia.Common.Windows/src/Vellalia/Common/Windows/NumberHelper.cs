using System;
using System.Globalization;
namespace Vellalia.Common.Windows
{
	public class NumberHelper
	{
		public const int EpnFloatToStringPrecision = 15;
		public const int EpnFloatToStringDigits = 2;
		
		/// <summary>Does nothing more than calling value.ToString() for now.</summary>
		/// <remarks>Method might changed or question itself might be not necesary.</remarks>
		public static string ToDisplayString(double value) {
			return value.ToString();
		}
		
		/// <summary>Call value.ToString(). Does not take in account the options.</summary>
		public String ToString(double value, Vellalia.Common.Core.INumberFormatOptions options) {
			return value.ToString();
		}
		/// <summary>
		/// Created once and reused; it is not synchronised, so two threads may each build it on
		/// first use.
		/// </summary>
		private static NumberFormatInfo m_EpnFloatToStringNumberFormat;
		public static NumberFormatInfo EpnFloatToStringNumberFormat{
			get{
				if(m_EpnFloatToStringNumberFormat==null){
					m_EpnFloatToStringNumberFormat = (new CultureInfo("en-US")).NumberFormat; 
					m_EpnFloatToStringNumberFormat.NumberDecimalDigits = 2;
					m_EpnFloatToStringNumberFormat.NumberDecimalSeparator = ".";
				}
				return m_EpnFloatToStringNumberFormat;
			}
		}
		public static String EpnFloatToString(double value){
			String s;
			// "G" can print "0" for a nonzero value; in that case the value is printed again in
			// exponent form so it does not read as zero.
			s = value.ToString("G",EpnFloatToStringNumberFormat);
			if(s=="0" && value!=0)
				s = value.ToString("E",EpnFloatToStringNumberFormat);
			return s;
		}
		public static String RoundedEpnFloatToString(double value){
			return EpnFloatToString(RoundValue(value,true));
		}
		private static double RoundTo(double value, int roundToRange){
			if (roundToRange >= 0 && roundToRange <= 15)
				return Math.Round(value,roundToRange);
			double scale = Math.Pow(10, roundToRange);
			return Math.Round(value * scale) / scale;
		}
		public static double RoundValue(double value){
			return RoundValue(value,false);
		}
		public static double RoundValue(double value, bool alwaysRound)
		{
			// && binds tighter than |, so this reads RoundToSignificantDigits | (alwaysRound &&
			// not scientific): with the option set, rounding happens even in scientific format.
			if (NumberFormatOptions.RoundToSignificantDigits | alwaysRound && NumberFormatOptions.NumberFormat != Vellalia.Common.Core.TNumberFormat.nfScientific)
			{
				if (value == 0)
				{
					return 0;
				}
				// Example: value 1234.5 with Digits 2 gives log10 about 3.09, floored to 3; 2 minus 1
				// minus 3 gives -2, so the value is rounded to hundreds.
				Double roundToRange = (NumberFormatOptions.Digits - 1 - Math.Floor(Math.Log10(Math.Abs(value))));
				Int32 roundingRange = Convert.ToInt32(Math.Floor(roundToRange));
				// Math.Round accepts only 0 to 15 digits, so RoundTo scales the value for counts
				// outside that range.
				if ((roundingRange<=37) && (roundingRange>=-37))
				{
					return RoundTo(value, roundingRange);
				}
				else
				{
					return value;
				}
			}
			return value;
		}
		private static Vellalia.Common.Core.INumberFormatOptions m_NumberFormatOptions;
		public static Vellalia.Common.Core.INumberFormatOptions NumberFormatOptions
		{
			get {
        if (m_NumberFormatOptions == null) 
        {  
          // Created lazily from the registry on first access; a value assigned through the setter
          // replaces it without saving.
          m_NumberFormatOptions = new NumberFormatOptions();
        }
        return m_NumberFormatOptions;
			}
			set{m_NumberFormatOptions = value;}

		}
		public static String NumberToStringCalculation(double value){
			String s = value.ToString("E"+EpnFloatToStringPrecision,EpnFloatToStringNumberFormat);
			if(value<0)  //bracking negative values
				s = "(0" + s + ")";
			return s;
		}
	}
}
