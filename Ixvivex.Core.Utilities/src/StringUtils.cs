using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Ixvivex.Core.Utilities.Properties;

namespace Ixvivex.Core.Utilities
{
    public static class StringUtils
    {
        public static char[] DefaultStringDelimiters
            = { ' ', '.', ',', Path.PathSeparator, Path.VolumeSeparatorChar };

        /// <summary>
        /// Appends a plain "s" for every amount except exactly 1, so 0 and negative amounts also
        /// get the plural ending: ("file", 0) gives "0 files".
        /// </summary>
        public static string AmountWithUnit(this string unitName, int amount)
        {
            string s = "s";
            if (amount == 1)
                s = string.Empty;
            return string.Format("{0} {1}{2}", amount, unitName, s);
        }

        /// <summary>
        /// Returns a string with a length that does not exceed newLength. Shortened strings are padded by '...'.
        /// The method modifies the returned string at potential spaces or punctuation marks in order to be as human readable as possible.
        /// </summary>
        /// <param name="text">Original text</param>
        /// <param name="newLength">Maximum length of returned string</param>
        /// <returns>Shortened string</returns>
        public static string ShortenString(this string text, int newLength)
        {
            return ShortenString(text, newLength, DefaultStringDelimiters);
        }

        /// <summary>
        /// Returns a string with a length that does not exceed newLength. Shortened strings are padded by '...'.
        /// The method modifies the returned string at potential spaces or punctuation marks in order to be as human readable as possible.
        /// </summary>
        /// <param name="text">Original text</param>
        /// <param name="newLength">Maximum length of returned string</param>
        /// <param name="potentialCutOffPoints">Characters that function as delimiters. A string cutoff is to occur after one of these characters.</param>
        /// <returns>Shortened string</returns>
        public static string ShortenString(this string text, int newLength, char[] potentialCutOffPoints)
        {
            // A null text throws here. A text that already fits is returned unchanged and gets no
            // "...".
            if (text.Length <= newLength)
                return text;
            // Number of characters to drop so that the remainder plus the three dots equals
            // newLength. For a 20-character text and newLength 10 this removes 13 characters,
            // leaving 7 plus "...".
            int rangeLength = Math.Min(text.Length, text.Length - (newLength - 3));
            // The cut starts just after the first delimiter, keeping the leading word intact. If
            // no delimiter is found, IndexOfAny gives -1, so the start is 0.
            int rangeStart = text.IndexOfAny(potentialCutOffPoints) + 1;
            // If the removed range would run past the end of the text from that start, the cut
            // falls back to the beginning of the text.
            if ((text.Length - rangeLength) <= rangeStart)
                rangeStart = 0;
            // Removes the middle range and puts the dots in its place, so both the head and the
            // tail of the text stay visible.
            return text.Remove(rangeStart, rangeLength).Insert(rangeStart, "...");
        }

        public static string GetIndefiniteArticle(string noun, bool capitalize)
        {
            // An empty noun gives an empty initial, which never matches a vowel, so the bare
            // article is returned.
            string initialLetter = ((noun.Length > 0) ? noun.Substring(0, 1).ToLower() : string.Empty);
            string result = capitalize ? Resources.IndefiniteArticleCap : Resources.IndefiniteArticle;
            // The "n" is added only for a non-German UI culture and a noun starting with a plain
            // vowel letter. Other languages still get the resource article with an added "n".
            if (!string.Equals(System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName, "de", StringComparison.Ordinal) &&
                (string.Equals(initialLetter, "a", StringComparison.Ordinal) ||
                 string.Equals(initialLetter, "e", StringComparison.Ordinal) ||
                 string.Equals(initialLetter, "i", StringComparison.Ordinal) ||
                 string.Equals(initialLetter, "o", StringComparison.Ordinal) ||
                 string.Equals(initialLetter, "u", StringComparison.Ordinal)))
                result += "n";
            return result;
        }

        /// <summary>
        /// Two nulls count as equal and one null does not. The comparison uses the current culture,
        /// so results can differ between cultures.
        /// </summary>
        public static bool EqualsIgnoreCase(string s1, string s2)
        {
            if (s1 == null)
                return s2 == null;
            if (s2 == null)
                return false;
            return s1.Equals(s2, StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Converts a text into a multi-line text with until which a given width is respected.
        /// </summary>
        /// <param name="text">Text that is to be converted</param>
        /// <param name="width">Maxmimum line width</param>
        /// <returns>Multi-line text</returns>
        public static string WordWrap(string text, int width)
        {
            if (text == null)
                throw new ArgumentNullException("text");
            // A width of zero or less turns wrapping off and returns the text unchanged, with no
            // trailing newline added.
            if (width < 1)
                return text;
            int pos, next;
            var sb = new System.Text.StringBuilder();
            for (pos = 0; pos < text.Length; pos = next)
            {
                // Each source line is handled on its own. Existing line breaks are kept, and every
                // output line ends with Environment.NewLine, including the last one.
                int eol = text.IndexOf(Environment.NewLine, pos, StringComparison.Ordinal);
                if (eol == -1)
                    next = eol = text.Length;
                else
                    next = eol + Environment.NewLine.Length;
                // An empty source line becomes an empty output line.
                if (eol > pos)
                {
                    do
                    {
                        int len = eol - pos;
                        // Only segments longer than the width are broken. BreakLine returns the
                        // length up to the last whitespace, or the full width when a word is
                        // longer than a line.
                        if (len > width)
                            len = BreakLine(text, pos, width);
                        sb.Append(text, pos, len);
                        sb.Append(Environment.NewLine);
                        pos += len;
                        // Skips the whitespace at the break point so the next line does not start
                        // with a space.
                        while (pos < eol && char.IsWhiteSpace(text[pos]))
                            ++pos;
                    } while (eol > pos);
                }
                else
                    sb.Append(Environment.NewLine);
            }
            return sb.ToString();
        }

        private static int BreakLine(string text, int pos, int max)
        {
            int i = max;
            // Looks for whitespace at index max, i.e. one past the width, so a break exactly at
            // the width is possible. The caller only calls this when more than max characters
            // remain, so the index stays in range.
            while (i >= 0 && !char.IsWhiteSpace(text[pos + i]))
                --i;
            if (i < 0)
                return max;
            // Trims trailing whitespace so the returned length excludes it. For "ab  cd" with max
            // 4 this returns 2.
            while (i >= 0 && char.IsWhiteSpace(text[pos + i]))
                --i;
            return i + 1;
        }

        public static string HumanReadableMemory(double bytes)
        {
            return HumanReadableMemory(bytes, CultureInfo.CurrentCulture);
        }

        public static string HumanReadableMemory(double bytes, CultureInfo ci)
        {
            // Switches to a larger unit only when the size is over ten of that unit, e.g. 15 MB
            // prints as "15.000 MB" but 9 GB stays in MB. The KB branch compares against ten
            // kilobytes and divides by 1024.
            const double gb = 1024 * 1048576;
            const double mb = 1024 * 1024;
            const double tenKb = 10 * 1024;
            if (bytes > 10 * gb)
                return string.Format(ci, "{0:F3} GB", bytes / gb);
            if (bytes > 10 * mb)
                return string.Format(ci, "{0:F3} MB", bytes / mb);
            if (bytes > tenKb)
                return string.Format(ci, "{0:F3} KB", bytes / 1024);
            return string.Format(ci, "{0} bytes", bytes);
        }

        public static string ConcatStrings(IEnumerable<string> strings, string separator)
        {
            var result = new System.Text.StringBuilder();
            bool first = true;

            foreach (string s in strings)
            {
                if (!first)
                    result.Append(separator);
                result.Append(s);
                first = false;
            }

            return result.ToString();
        }

        public static string AppendString(this string before, string addition, string separator)
        {
            // A null or empty start returns only the addition, with no leading separator.
            if (string.IsNullOrEmpty(before))
                return addition;
            return before + separator + addition;
        }
    }
}
