/*
 * Turns free text into identifier strings, turns underscore-coded enum names into display text,
 * and formats doubles. The two short identifier overloads both delegate to the three-argument
 * CreateValidIdentifier with different fallback text. DoubleToString uses
 * CalculateRelativeDifference to check its rounded text.
 */
using System;
using System.Linq;
using System.Text;

namespace Vellalia.eSankey.Calculation
{
	public static class Helpers
	{
		public static string DefaultEntryIdentifier(string name)
		{
		    bool isDefaultIdentifier;
			// "Entry" is only inserted when the trimmed name starts with a non-letter, e.g. "1 kg"
			// becomes "Entry_1_kg".
			return CreateValidIdentifier(name, "Entry", out isDefaultIdentifier);
		}

		public static string CreateValidIdentifier(string name)
		{
		    bool isDefaultIdentifier;
            return CreateValidIdentifier(name, name, out isDefaultIdentifier);
		}

	    public static string CreateValidIdentifier(string prefixIdentifier, string defaultIdentifier, out bool isDefaultIdentifier)
	    {
	        prefixIdentifier = prefixIdentifier.Trim();
			// Whitespace-only or empty input becomes "ID", so prefixIdentifier[0] below always has
			// a character; null input throws on Trim.
			if (prefixIdentifier.Length < 1)
				prefixIdentifier = "ID";

			isDefaultIdentifier = (prefixIdentifier == defaultIdentifier);
			if (prefixIdentifier.Length < 1)
				prefixIdentifier = defaultIdentifier;
			
			var convertedIdentifier = new StringBuilder();
			var firstLetter = prefixIdentifier[0];
			char upperFirstLetter = Char.ToUpper(firstLetter);
			// Only A–Z after upper-casing pass, so digits, accented letters and symbols at the
			// start get the fallback and an underscore in front.
			if (upperFirstLetter.CompareTo('A') >= 0 & upperFirstLetter.CompareTo('Z') <= 0)
			{
				convertedIdentifier.Append(firstLetter);
			}
			else
			{
				convertedIdentifier.Append(defaultIdentifier);
				convertedIdentifier.Append("_");
				convertedIdentifier.Append(firstLetter);
			}

			for (var letterIndex = 1; letterIndex < prefixIdentifier.Length; letterIndex++)
			{
				var letter = prefixIdentifier[letterIndex];
				char upperLetter = Char.ToUpper(letter);
				// Characters that are neither letters, digits, underscores nor whitespace, such as
				// '-' or '.', are dropped.
				if (upperLetter.CompareTo('A') >= 0 & upperLetter.CompareTo('Z') <= 0 ||
					Char.IsNumber(letter) || letter == '_')
				{
					convertedIdentifier.Append(letter);
				}
				else if (Char.IsWhiteSpace(letter))
				{
					convertedIdentifier.Append('_');
				}
			}

			return convertedIdentifier.ToString();
	    }

		public static string UpdatedEnumText(this string aText)
		{
			return aText
				.Replace("Phase_", "")
				.Replace("Controlling_Area_", "")
				.Replace("ESankey_", "e!Sankey ")
				.Replace("_m_", "-")
				.Replace("_o_", " (")
				.Replace("_c_", ") ")
				.Replace("_s_", ", ")
				.Replace("__", " / ")
				.Replace("_", " ");
		}

		public static string DoubleToString(double value)
        {
            // The N3 text is parsed back; 0.0001234 gives "0.000", parsed 0, relative difference
            // 1, so it switches to "1.234000e-004", while 1.5 stays "1.500".
            string text = value.ToString("N3");
            double convertedValue = Convert.ToDouble(text);
            if (Helpers.CalculateRelativeDifference(value, convertedValue) > 0.000000001)
                text = value.ToString("e");

            return text;
        }

        public static double CalculateRelativeDifference(double value1, double value2)
        {
            double notnegtiveValue1 = Math.Abs(value1);
            double notNegtiveValue2 = Math.Abs(value2);
            double larger = Math.Max(notnegtiveValue1, notNegtiveValue2);

            // For two zeros this is 0/0 = NaN, and NaN > 1e-9 is false, so zero keeps its N3 text.
            return Math.Abs(notnegtiveValue1 - notNegtiveValue2) / larger;
        }
	}
}
