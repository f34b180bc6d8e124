using System;
using System.Globalization;

namespace Vellalia.Common
{
    /// <summary>
    /// Summary description for XmlTools.
    /// </summary>
    public class XmlTools
    {
        /// <summary>
        /// Convert DateTime object to String format with ISO8601 compilant format.
        /// </summary>
        /// <param name="aDateTime">DateTime</param>
        /// <returns>string</returns>
        public static string DateTimeToXmlString(DateTime aDateTime)
        {
            // The sortable format "s" writes local dates without a time-zone offset.
            return aDateTime.ToString("s");
        }

        /// <summary>
        /// Convert string format date time to DateTime object.
        /// </summary>
        /// <param name="aDateTime">string</param>
        /// <returns>DateTime</returns>
        public static DateTime XmlStringToDateTime(string aDateTime)
        {
            // Parses with a fixed culture whose date separator is "-", so the result does not
            // depend on the machine culture.
            DateTimeFormatInfo dtif = new CultureInfo("ja-JP", false).DateTimeFormat;
            dtif.DateSeparator = "-";
            return Convert.ToDateTime(aDateTime, dtif);
        }
    }
}
