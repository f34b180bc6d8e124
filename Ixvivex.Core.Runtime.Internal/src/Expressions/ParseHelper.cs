/*
 * Parses numbers with a new NumberFormatInfo, which is culture-independent, so results do not
 * depend on the current thread culture. Integer parsing accepts surrounding white space, a leading
 * sign and an exponent part; float parsing uses the Float style.
 */
using System.Globalization;

namespace Ixvivex.Core.Runtime.Internal.Expressions
{
    internal static class ParseHelper
    {
        private static readonly NumberFormatInfo m_NumberValueFormatInfo = new NumberFormatInfo();

        public static bool TryParseInt(string stringValue, out int intValue)
        {
            return int.TryParse(stringValue,
                                NumberStyles.Integer | NumberStyles.AllowExponent,
                                m_NumberValueFormatInfo,
                                out intValue);
        }

        public static bool TryParseFloat(string stringValue, out float floatValue)
        {
            return float.TryParse(stringValue,
                NumberStyles.Float,
                m_NumberValueFormatInfo,
                out floatValue);
        }
    }
}
