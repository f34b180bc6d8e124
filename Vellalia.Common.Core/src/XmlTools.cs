/*
 * Converts DateTime values to text in the sortable "s" format, and parses such text back with a
 * culture whose date separator is set to a hyphen.
 */
using System;
using System.Globalization;
using System.Xml.Schema;

namespace Vellalia.Common.Core
{
    public class XmlTools
    {
        public static string DateTimeToXmlString(DateTime aDateTime)
        {
            return aDateTime.ToString("s");
        }

        public static DateTime XmlStringToDateTime(string aDateTime)
        {
            DateTimeFormatInfo jpDTFI = new CultureInfo("ja-JP", false).DateTimeFormat;
            jpDTFI.DateSeparator = "-";
            return Convert.ToDateTime(aDateTime, jpDTFI);
        }
    }
}
