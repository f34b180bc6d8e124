using System;
using System.Collections.Generic;
using System.Linq;

namespace Vellalia.Common.Core
{
    /// <summary>
    /// Contains static methods that helps with string manipulation.
    /// </summary>
    public static class StringHelper
    {
        /// <summary>
        /// Returns the truncated length of a string. If the string is shorter than the passed
        /// length it remains unchanged. If the string is longer it is cut to the passed length.
        /// </summary>
        /// <param name="description">Source string that needs to be truncated.</param>
        /// <param name="length">Length of the returned string.</param>
        /// <returns>The truncated string.</returns>
        public static string GetTruncatedString(string description, int length)
        {
            // Zero is allowed and turns any non-empty string into "...".
            if (length < 0)
                throw new ArgumentException("Parameter has to be equal or larger than zero", "length");

            // The result can be up to three characters longer than length because of the appended
            // ellipsis; for example "Hello world" with 5 gives "Hello...". Null is returned
            // unchanged.
            if (description != null && description.Length > length)
            {
                string newString = description.Substring(0, length);
                newString = string.Format("{0}...", newString);
                return newString;
            }
            return description;
        }

        /// <summary>
        /// Cuts off a string at the first occurence of the passed separator, returning the
        /// part before the separator.
        /// </summary>
        /// <param name="text">Text that needs to be split up at the separator.</param>
        /// <param name="separator">String the text needs to be cut off at.</param>
        /// <param name="remainingText">The remaining text after the separator or
        ///                      <see cref="String.Empty"/>if no separator was included.</param>
        /// <returns>The text up to the separator.</returns>
        public static string CutString(string text, string separator, out string remainingText)
        {
            if (text == null)
                throw new ArgumentException("Parameter has to be equal or larger than zero", "text");

            // Ordinal search, so culture does not affect where the cut happens. A null separator
            // makes IndexOf throw.
            int pos = text.IndexOf(separator, StringComparison.Ordinal);
            if (pos >= 0)
            {
                // The separator itself belongs to neither part; "a=b=c" cut at "=" gives "a" and
                // remaining "b=c".
                remainingText = text.Substring(pos + separator.Length);
                text = text.Substring(0, pos);
            }
            else
            {
                // When the separator is missing, the whole text is returned and the remainder is
                // empty.
                remainingText = String.Empty;
            }

            return text;
        }

        /// <summary>
        /// Counts the occurrences of a substring in a given string.
        /// </summary>
        /// <param name="text">The string that needs to be checked.</param>
        /// <param name="value">The substring that should be counted.</param>
        /// <returns>Number of appearances of the substring.</returns>
        public static int CountSubString(string text, string value)
        {
            if (text == null)
                throw new ArgumentNullException("text");

            // An empty value would match at every position and the loop would never advance, so it
            // is rejected.
            if (string.IsNullOrEmpty(value))
                throw new ArgumentException("Parameter has to be a string containing at least one character", "value");

            int counter = 0;
            // Matches do not overlap because the search resumes after each match; "aaaa" contains
            // "aa" twice, not three times.
            for (int index = 0;
                 (index = text.IndexOf(value, index, StringComparison.Ordinal)) != -1;
                 index += value.Length)
            {
                ++counter;
            }
            return counter;
        }

        /// <summary>
        /// Checks a string for defined opening and closing brackets.
        /// </summary>
        /// <param name="text">Text that needs to be checked.</param>
        /// <param name="bracketsOpen">Array of opening brackets.</param>
        /// <param name="bracketsClose">Array of closing brackets, needs to be the same
        ///                      length as <paramref name="bracketsOpen"/>.</param>
        /// <param name="maxLevel">Maximum depth of nested brackets.</param>
        /// <returns>"True" if the given string has no syntactical error in terms of
        /// parentheses. Otherwise "False".</returns>
        public static bool CheckBrackets(string text, char[] bracketsOpen, char[] bracketsClose, int maxLevel)
        {
            if (text == null)
                throw new ArgumentNullException("text");

            if (bracketsOpen.Length == 0)
                throw new ArgumentException("Parameter has to contain at least one opening bracket", "bracketsOpen");

            if (bracketsClose.Length == 0)
                throw new ArgumentException("Parameter has to contain at least one closing bracket", "bracketsClose");

            if (bracketsOpen.Length != bracketsClose.Length)
                throw new ArgumentException(string.Format("Parameters '{0}' and '{1}' need to have the same amount of  " +
                                                          "corresponding" + "elements.", bracketsOpen, bracketsClose));

            if (maxLevel < 0)
                throw new ArgumentException("Parameter has to be equal or larger than zero", "maxLevel");

            // The stack holds the closing bracket expected for each opened one, so a closer only
            // matches its own opener.
            var bracketStack = new Stack<char>();
            for (int i = 0; i < text.Length; ++i)
            {
                int index = Array.FindIndex(bracketsOpen, item => item == text[i]);
                if (index >= 0)
                {
                    // Opening a bracket when the depth already equals maxLevel fails; with
                    // maxLevel 0 any opening bracket is invalid.
                    if (bracketStack.Count == maxLevel)
                        return false;
                    bracketStack.Push(bracketsClose[index]);
                    continue;
                }

                // A character listed as both opener and closer is always treated as an opener by
                // the check above.
                index = Array.FindIndex(bracketsClose, item => item == text[i]);
                if (index >= 0)
                {
                    if (bracketStack.Count == 0)
                        return false;
                    var expectedClosingBracket = bracketStack.Pop();
                    if (bracketsClose[index] != expectedClosingBracket)
                        return false;
                }
            }

            // Brackets still open at the end make the text invalid.
            return bracketStack.Count == 0;
        }

        /// <summary>
        /// Checks a string for correctly nested braces '{' and '}'.
        /// </summary>
        /// <param name="text">Text that needs to be checked.</param>
        /// <param name="maxLevel">Maximum depth of nested brackets.</param>
        /// <returns>"True" if the given string has no syntactical error in terms of
        /// parentheses. Otherwise "False".</returns>
        public static bool CheckBraces(string text, int maxLevel)
        {
            // Convenience overload that drops the error position.
            int errorposition;
            return CheckBraces(text, maxLevel, out errorposition);
        }

        /// <summary>
        /// Checks a string for correctly nested braces '{' and '}'.
        /// </summary>
        /// <param name="text">Text that needs to be checked.</param>
        /// <param name="maxLevel">Maximum depth of nested brackets.</param>
        /// <param name="errorposition">Position of the first brace which triggers an error.</param>
        /// <returns>"True" if the given string has no syntactical error in terms of
        /// parentheses. Otherwise "False".</returns>
        public static bool CheckBraces(string text, int maxLevel, out int errorposition)
        {
            if (maxLevel < 0)
                throw new ArgumentException("Parameter has to be equal or larger than zero", "maxLevel");
            if (text == null)
                throw new ArgumentNullException("text");

            int curLevel = 0;
            for (int i = 0; i < text.Length; ++i)
            {
                switch (text[i])
                {
                    case '{':
                        // With maxLevel 2, "{{{" fails at index 2, the third brace.
                        if (curLevel == maxLevel)
                        {
                            errorposition = i;
                            return false;
                        }
                        ++curLevel;
                        break;
                    case '}':
                        if (curLevel == 0)
                        {
                            errorposition = i;
                            return false;
                        }
                        --curLevel;
                        break;
                }
            }

            // For unclosed braces, the reported position is the last character rather than the
            // unmatched brace; a valid text reports -1.
            bool isvalid = (curLevel == 0);
            errorposition = isvalid ? -1 : text.Length - 1;

            return isvalid;
        }

        /// <summary>
        /// Retrieves words seperated by white spaces as well as opening and closing
        /// parenthesis from the input string and stores it in the given list. Strings
        /// contained within parentheses will be reported as an encapsulated string, e.g.
        /// "Paren" is reported as "(Paren)" or "Br-ack" is reported as "[Br-ack]".
        /// </summary>
        /// <param name="text">Text whose content will be added to the list.</param>
        /// <param name="words">List containing all strings. It will not be cleared
        /// before adding new words.</param>
        public static void GetWords(string text, List<string> words)
        {
            // Opening brackets start a new word and stay at its front; the second set are
            // separators and closers that stay attached to the word being read.
            char[] openingparenthesis = new[] {'(', '<', '{', '['};
            char[]
                closingparenthesis = new[]
                    {
                        ' ', '!', '.', ';', ':', '-', '_', '|', ')', '>', '}', ']', '\"', '\'', '+', '*'
                    };

            // Throws for a null text. Leading and trailing spaces are removed before splitting.
            text = text.Trim();
            int start = 0;
            bool readWord = true;
            for (int i = 0; i < text.Length; ++i)
            {
                char currentChar = text[i];

                // Once a separator or bracket has been seen, the next character that is not a
                // separator starts a new word; for example "(Paren) x" gives "(Paren)" and "x".
                readWord = readWord || closingparenthesis.Contains(currentChar) ||
                           openingparenthesis.Contains(currentChar);
                bool wordCompleted = readWord && !closingparenthesis.Contains(currentChar);

                if (readWord && wordCompleted)
                {
                    if (start < i)
                    {
                        // Each finished word is trimmed, so the spaces that separate words are
                        // dropped.
                        words.Add(text.Substring(start, i - start).Trim());
                    }
                    readWord = false;
                    start = i;
                }
            }
            // The final word is always added, so an empty or blank text adds one empty string.
            words.Add(text.Substring(start));
        }

        /// <summary>
        /// Formats a single line so a maximum number of characters per line is not
        /// exceeded. Lines will not break within words.
        /// </summary>
        /// <param name="line">The input line to that should be formatted.</param>
        /// <param name="maxLength">The maximum number of characters per line.</param>
        /// <param name="maxLines">The maximum number of lines this one may be split into.</param>
        /// <param name="text">A list over all the resulting lines.</param>
        /// <returns>
        /// True, if the line was completely formatted. Return false if the line was cut
        /// off at maxLines.
        /// </returns>
        public static bool GetTextLineFormatted(string line, int maxLength, int maxLines, List<string> text)
        {
            List<string> words = new List<string>();
            GetWords(line, words);
            string[] lWords = words.ToArray();

            int firstWordOfLine = 0;
            int currentWord = 0;
            int lCurrentLine = 0;
            // Starts at -1 so that the "+ 1" for the separating space is not counted before the
            // first word of a line.
            int lineLength = -1;
            while (currentWord < lWords.Length && lCurrentLine < maxLines)
            {
                if (lineLength + 1 + lWords[currentWord].Length <= maxLength)
                {
                    lineLength += 1 + lWords[currentWord].Length;
                    currentWord++;
                    continue;
                }
                //Next line
                if (firstWordOfLine < currentWord)
                {
                    // The line is full, so the words collected so far are emitted and the current
                    // word is retried on a fresh line.
                    text.Add(String.Join(" ", lWords, firstWordOfLine, currentWord - firstWordOfLine));
                    firstWordOfLine = currentWord;
                    lCurrentLine++;

                    lineLength = -1;
                    continue;
                }
                // One word is longer than maxLength
                text.Add(lWords[currentWord].Substring(0, maxLength));
                string rest = lWords[currentWord].Substring(maxLength);
                lWords[currentWord] = rest;
                lCurrentLine++;

                lineLength = -1;
                continue;
            }
            // last line
            if (lCurrentLine < maxLines)
                text.Add(String.Join(" ", lWords, firstWordOfLine, lWords.Length - firstWordOfLine));

            return currentWord >= lWords.Length;
        }

        /// <summary>
        /// Gets the first non empty line of a text. For Example the first line of
        /// "\r\nThis is the first nonempty line" would be only "This is the first nonempty
        /// line".
        /// </summary>
        /// <param name="text">The text to get the first line from.</param>
        /// <returns>The first line of "text".</returns>
        public static string GetFirstLine(string text)
        {
            if (text == null)
                return string.Empty;

            text = text.Trim();
            // Only Environment.NewLine ends a line, so a lone "\n" on Windows does not split the
            // text.
            string newLine = Environment.NewLine;
            int index = text.IndexOf(newLine, StringComparison.Ordinal);

            // index is never 0 after Trim, because a leading line break has already been removed.
            if (index > 0)
            {
                return
                    text.Substring(0, index).TrimEnd();
            }
            return text;
        }

        /// <summary>
        /// Escapes the EOL characters from the input text.
        /// </summary>
        /// <param name="text">A text to be escaped.</param>
        /// <returns>Text with escaped linebreaks.</returns>
        /// <remarks>When performing calculations, you don't want a text with linebreaks.
        /// Therefore you should first escape the linebreaks with the
        /// <code>EscapeLineBreaks</code> method.</remarks>
        /// <remarks>Uses "\r" (and "\n") for EOL character(s).</remarks>
        public static string EscapeLineBreaks(string text)
        {
            // Throws for null. An existing backslash-r sequence in the input is not distinguished
            // from an escaped line break, so unescaping may not return the original text.
            return text.Replace("\r", @"\r").Replace("\n", @"\n");
        }

        /// <summary>
        /// UnEscapes the EOL characters from the input text.
        /// </summary>
        /// <param name="text">A text to be unescaped.</param>
        /// <returns>Text with unescaped linebreaks.</returns>
        /// <remarks>When performing calculations, you don't want a text with linebreaks.
        /// 
        /// Therefore you should first escape the linebreaks with the
        /// <code>EscapeLineBreaks</code>method.</remarks>
        /// <remarks>Uses "\r" (and "\n") for EOL character(s).</remarks>
        public static string UnescapeLineBreaks(string text)
        {
            return text.Replace(@"\r", "\r").Replace(@"\n", "\n");
        }
    }
}
