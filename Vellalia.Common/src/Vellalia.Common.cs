using System;

using System.Security.Cryptography;
using System.Resources;

using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using Microsoft.Win32;
using System.Net.Mail;
using Vellalia.Common.Memento;
using Vellalia.Common.Properties;
using log4net.Core;
using Ixvivex.Core.Utilities;
using Ixvivex.Core.Utilities.Collections;
using System.Runtime.InteropServices;

using log4net;
using log4net.Config;
using log4net.Layout;
using log4net.Appender;
using log4net.Repository;

using System.Xml.Serialization;
using System.Xml.Schema;

namespace Vellalia.Common
{
    /// <summary>
    /// Helper methods for localizing strings.
    /// </summary>
	public static class LocalizationHelper
	{
        /// <summary>
        /// Localizes a string containing key-value pairs in the form of "key1 = value1 | key2 = value2 | [...] | keyN = valueN"
        /// </summary>
        public static string[] GetLocalizedList(string originalString, IList<string> list)
        {
            // Each '|'-separated segment is one pair. Segments without '=' are dropped, so "a=b |
            // junk | c=d" yields two entries.
            string[] pairs = originalString.Split('|');
            string[] result = new string[list.Count];

            StringDictionary sd = new StringDictionary(); ;

            foreach (string pair in pairs)
            {
                // Splitting at the first '=' only leaves later '=' characters in the value, so "k
                // = a=b" maps k to "a=b".
                int p = pair.IndexOf('=');
                if (p >= 0)
                {
                    // StringDictionary stores keys lower-cased and Add throws on a repeated key,
                    // so "A=1|a=2" raises an exception rather than keeping either value.
                    sd.Add(pair.Substring(0, p).Trim(), pair.Substring(p + 1).Trim());
                }
            }

            // The result follows the order and count of the input list, not the order of the pairs
            // in the source string.
            int index = 0;
            foreach (string s in list)
            {
                // Entries with no matching key pass through unchanged. The lookup ignores case, so
                // "RED" finds the pair written as "red=Rojo".
                result[index] = (sd.ContainsKey(s) ? sd[s] : s);
                index++;
            }

            return result;
        }
  	}

    /// <summary>
    /// This is an helper class that implements a flag to identify if the user profile
    /// is a mandatory profile or a temporary profile.
    /// The flag is cached the first time that the property is used, usually at login or at
    /// connection.
    /// </summary>
    public static class MandatoryOrTemporaryProfileHelper
    {
        private static bool m_IsMandatoryOrTemporary;
        private static bool m_Initialized;

        //PROFILE_TEMPORARY = 1;
        private const Int32 m_PtTemporary = 1;

        //PROFILE_MANDATORY = 4
        private const Int32 m_PtMandatory = 4;

        [DllImport("Userenv.dll")]
        private static extern bool GetProfileType(out Int32 profileType);

        /// <summary>
        /// Obtains if the profile is manadatory or temporary, using an internal flag
        /// if already exists.
        /// </summary>
        public static bool IsMandatoryOrTemporary
        {
            get
            {
                //Initialize internal flag if first time.
                if (!m_Initialized)
                {
                    Int32 profileType;
                    // A false return from GetProfileType leaves the flag unset, so the native call
                    // is repeated on every later read.
                    if (GetProfileType(out profileType))
                    {
                        // Only a mandatory or temporary profile marks the result as cached. An
                        // ordinary profile returns false and queries the OS again the next time.
                        if ((profileType & (m_PtMandatory | m_PtTemporary)) != 0)
                        {
                            m_IsMandatoryOrTemporary = true;
                            m_Initialized = true;
                        }
                    }
                }

                return m_IsMandatoryOrTemporary;
            }
        }
    }

    /// <summary>
    /// Represents number formatting options such as number of digits, use of thousand separators
    /// and size of the number displayed., 
    /// </summary>
    public class NumberFormatOptions : INumberFormatOptions
    {
        public TNumberFormat NumberFormat
        {
        	get { return m_FNumberFormat; }
            set { m_FNumberFormat = value; }
        }
        private TNumberFormat m_FNumberFormat;

        public int MaximumLength
        {
            get { return m_FMaximumLength; }
            set { m_FMaximumLength = value; }
        }
        private int m_FMaximumLength;

        public int Digits
        {
            get { return m_FDigits; }
            set { m_FDigits = value; }
        }
        private int m_FDigits;

        public bool ThousandSeparator
        {
            get { return m_FThousandSeparator; }
            set { m_FThousandSeparator = value; }
        }
        private bool m_FThousandSeparator;

        public bool RoundToSignificantDigits
        {
            get { return m_FRoundToSignificantDigits; }
            set { m_FRoundToSignificantDigits = value; }
        }
        private bool m_FRoundToSignificantDigits;

        /// <summary>
        /// Creates a new instance of NumberFormatOptions and initializes its properties
        /// with the current application options.
        /// </summary>
        public NumberFormatOptions()
        {
            LoadValues();
        }

        /// <summary>
        /// Loads the properties using the application options.
        /// </summary>
        private void LoadValues()
        {
            // Values outside 0..2 match no case and leave the field at its default, which is the
            // enum's zero value.
            switch (RegistryHelper.ReadApplicationOptionInt("NumberFormat", (int)TNumberFormat.nfStandard))
            {
                case (int)TNumberFormat.nfStandard:
                    m_FNumberFormat = TNumberFormat.nfStandard;
                    break;
                case (int)TNumberFormat.nfFixedDigits:
                    m_FNumberFormat = TNumberFormat.nfFixedDigits;
                    break;
                case (int)TNumberFormat.nfScientific:
                    m_FNumberFormat = TNumberFormat.nfScientific;
                    break;
            }

            // The defaults come from NumberHelper, so a missing registry value gives 15 for the
            // maximum length and 2 for digits.
            m_FMaximumLength = RegistryHelper.ReadApplicationOptionInt("nfMaximumLength", NumberHelper.EpnFloatToStringPrecision);
            m_FDigits = RegistryHelper.ReadApplicationOptionInt("nfDigits", NumberHelper.EpnFloatToStringDigits);
            m_FThousandSeparator = RegistryHelper.ReadApplicationOptionBool("nfThousandSeparator", false);
            m_FRoundToSignificantDigits = RegistryHelper.ReadApplicationOptionBool("nfRoundToSignificantDigits", false);
        }

        public void SaveValues()
        {
            // The enum is stored as an int. Reading it back only recognises the values 0, 1 and 2.
            RegistryHelper.WriteApplicationOption((int)m_FNumberFormat,"NumberFormat");
            RegistryHelper.WriteApplicationOption(m_FMaximumLength,"nfMaximumLength");
            RegistryHelper.WriteApplicationOption(m_FDigits,"nfDigits");
            RegistryHelper.WriteApplicationOption(m_FThousandSeparator,"nfThousandSeparator");
            RegistryHelper.WriteApplicationOption(m_FRoundToSignificantDigits, "nfRoundToSignificantDigits");
        }
    }

    /// <summary>
    /// Helper class to handle number conversion and formatting
    /// </summary>
    public class NumberHelper
    {
        /// <summary>
        /// Maximum number of digits for the mantissa when called DoubleToString.
        /// </summary>
        public const int EpnFloatToStringPrecision = 15;

        /// <summary>
        /// Digits shown representing a double as string calling DoubleToString.
        /// </summary>
        public const int EpnFloatToStringDigits = 2;

        //Cached number format information for efficiency reasons.
        private static NumberFormatInfo m_EpnFloatToStringNumberFormat = null;

        private static INumberFormatOptions m_NumberFormatOptions;

        /// <summary>
        /// This is a "hack" to wait while some bugs are fixed in a release version of Ixvivex Core
        /// to go from a projected use of this method to the correct use. 
        /// It should be used just in the view (aspx, win, ctl, etc...) when converting the number
        /// to return as text from an original double number.
        /// </summary>
        public static string ToDisplayString(double value)
        {
            // This uses the current thread culture, so the decimal separator follows the user's
            // locale and not the Epn format.
            return value.ToString();
        }

        /// <summary>
        /// This is a "hack" to wait while some bugs are fixed in a release version of Ixvivex Core
        /// to go from a deprecated method (var.ToString()) to the correct use.
        /// It should be used just in the view (aspx, win, ctl, etc...) when converting the number
        /// to return as text from an original double number.
        /// </summary>
        public string ToString(double value, INumberFormatOptions options)
        {
            return value.ToString();
        }

        public static NumberFormatInfo EpnFloatToStringNumberFormat
        {
            get
            {
                // The en-US NumberFormatInfo is built once and then shared by every caller.
                // Anything that changes it afterwards changes the output of all Epn formatting.
                if (m_EpnFloatToStringNumberFormat == null)
                {
                    m_EpnFloatToStringNumberFormat = new CultureInfo("en-US").NumberFormat;
                    // This only affects "N"/"F" style formats. The "G", "E" and "E15" formats used
                    // in this class do not read NumberDecimalDigits.
                    m_EpnFloatToStringNumberFormat.NumberDecimalDigits = EpnFloatToStringDigits;
                    m_EpnFloatToStringNumberFormat.NumberDecimalSeparator = ".";
                }
                return m_EpnFloatToStringNumberFormat;
            }
        }

        /// <summary>
        /// The Epn file standard requires
        /// that all numbers are formatted using the UK system formatting.
        /// Therefore small numbers as 0.00001 are saved as 0E5. 
        /// It is better to save it as a very small number 1E-5.
        /// </summary>
        public static string EpnFloatToString(double value)
        {
            // With "G" the output is shortest round-trip text in invariant-style en-US, for
            // example 1234.5 gives "1234.5".
            string retValue = value.ToString("G", EpnFloatToStringNumberFormat);
            // A nonzero value that prints as "0" is written again in exponent form, so the file
            // never records a nonzero number as zero.
            if (retValue == "0" && value != 0.0)
            {
                retValue = value.ToString("E", EpnFloatToStringNumberFormat);
            }

            return retValue;
        }

        public static string RoundedEpnFloatToString(double value)
        {
            // Passing alwaysRound as true applies significant-digit rounding even when the user
            // option is off.
            return EpnFloatToString(RoundValue(value, true));
        }

        private static double RoundTo(double value, int roundToRange)
        {
        	// Math.Round rounds to even by default (MidpointRounding.ToEven), so 2.5 becomes 2.
        	// A negative range rounds to tens, hundreds and so on through a power of ten.
        	if (roundToRange < 0)
        	{
        		double factor = Math.Pow(10, -roundToRange);
        		return Math.Round(value / factor) * factor;
        	}
        	return Math.Round(value,roundToRange);
        }

        public static double RoundValue(double value)
        {
            return RoundValue(value, false);
        }

        /// <summary>
        /// Rounding applies only when the user option is on or alwaysRound is set, and never in the
        /// fixed-digits format.
        /// </summary>
        public static double RoundValue(double value, bool alwaysRound)
        {
            if (NumberFormatOptions.RoundToSignificantDigits || alwaysRound)
            {
                //Round value to specified digits.
                if (NumberFormatOptions.NumberFormat != TNumberFormat.nfFixedDigits)
                {
                    // Zero returns early because Log10(0) is negative infinity.
                    if (value == 0.0)
                    {
                        return 0;
                    }
                    else
                    {
                    	// The range is Digits - 1 - floor(log10|v|). For 0.012345 with Digits 2
                    	// that is 2 - 1 + 2 = 3, and Math.Round(v, 3) gives 0.012.
                    	int roundToRange = Convert.ToInt32(Convert.ToDouble(NumberFormatOptions.Digits) - 1 - Math.Floor(Math.Log10(Math.Abs(value))));
                        // A negative range occurs when the magnitude exceeds the digit count, for
                        // example 12345 with Digits 2 gives -3 and rounds to 12000. Math.Round only
                        // accepts up to 15 decimals, so above that the value is returned unrounded
                        // instead of throwing.
                        if (roundToRange <= 15)
                        {
                            return RoundTo(value, roundToRange);
                        }
                        else
                        {
                            return value;
                        }
                    }
                }
                else
                {
                    return value;
                }
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// Obtiene le número de digitos decimales del formato de redondeo.
        /// </summary>
        public static INumberFormatOptions NumberFormatOptions
        {
        	get
        	{
				if (m_NumberFormatOptions == null) 
				{
					// Options are loaded from the registry once, on first use. Later registry
					// edits are not seen unless a new instance is assigned through the setter.
					m_NumberFormatOptions = new NumberFormatOptions();
				}
				
				return m_NumberFormatOptions;
        	}
            set { m_NumberFormatOptions = value; }
        }

        public static string NumberToStringCalculation(double value)
        {
            // "E15" keeps 15 fractional mantissa digits, for example 1.5 gives
            // "1.500000000000000E+000".
            string retValue = value.ToString("E15", NumberHelper.EpnFloatToStringNumberFormat);
            if (value < 0)
            {
                // A negative number is wrapped as "(0-…)", for example -2 gives
                // "(0-2.000000000000000E+000)".
                retValue = string.Format("(0{0})", retValue);
            }
            return retValue;
        }
    }
}
