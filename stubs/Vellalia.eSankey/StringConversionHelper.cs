// Stand-in for Vellalia.eSankey.Core.StringConversionHelper of the e!Sankey host program: text
// conversions of diagram labels.
namespace Vellalia.eSankey.Core
{
    public static class StringConversionHelper
    {
        /// <summary>
        /// Puts a multi-line text on one line, each line break replaced by a space.
        /// </summary>
        public static string SingleLine(string text)
        {
            return text.Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ');
        }
    }
}
