using System.Text.RegularExpressions;
using System.Linq;
using System.Text;

namespace Ixvivex.Core.Utilities
{
    public class Wildcard : Regex
    {
        /// <summary>
        /// Creates a new wildcard using the pattern in pattern.
        /// Pattern matching works similar to that in VB6 where * means    'zero or more', and ? means 'any one character'.
        /// No other special characters are supported (e.g. DOS ones).
        /// </summary>
        /// <param name="pattern">Pattern to use.</param>
        public Wildcard(string pattern)
            : base(ToRegexPattern(pattern))
        {
        }

        /// <summary>
        /// Creates a new wildcard using the pattern in pattern and the options in options.
        /// Pattern matching works similar to that in VB6 where * means    'zero or more', and ? means 'any one character'.
        /// No other special    characters are supported (e.g. DOS ones).
        /// </summary>
        /// <param name="pattern">Pattern to use.</param>
        /// <param name="options">Options to use.</param>
        public Wildcard(string pattern, RegexOptions options)
            : base(ToRegexPattern(pattern), options)
        {
        }

        /// <summary>
        /// Converts a wildcard to a regex pattern.
        /// </summary>
        /// <param name="pattern">Pattern to convert.</param>
        /// <returns>Regex pattern.</returns>
        public static string ToRegexPattern(string pattern)
        {
            // The capacity adds 8 to the pattern length to leave room for the two anchors and some
            // expansion.
            StringBuilder builder = new StringBuilder(pattern.Length + 8);
            // The anchors make the regex match the whole input. Example: "a*b" becomes ^a.*b$,
            // which matches "axxb" but not "xaxxbx".
            builder.Append("^");
            for (int i = 0; i < pattern.Length; i++)
            {
                switch (pattern[i])
                {
                    case '*':
                        {
                            builder.Append(".*");
                            break;
                        }
                    case '?':
                        {
                            builder.Append(".");
                            break;
                        }
                    // A backslash makes the next character literal. Example: "\*" becomes ^\*$ and
                    // matches only "*". A trailing lone backslash is dropped.
                    case '\\':
                        {
                            if (i < pattern.Length - 1)
                                builder.Append(Regex.Escape("" + pattern[++i]));
                            break;
                        }
                    default:
                        {
                            // Every other character is escaped, so regex metacharacters such as .
                            // or + are matched literally.
                            builder.Append(Regex.Escape("" + pattern[i]));
                            break;
                        }
                }
            }

            builder.Append("$");

            return builder.ToString();
        }
    }
}
