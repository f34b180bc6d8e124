/*
 * Static string utilities for truncating with an ellipsis, splitting at a separator, counting
 * substrings, checking bracket or brace nesting, splitting text into word pieces, wrapping those
 * pieces into width-limited lines, and taking the first line. GetTextLineFormatted builds on
 * GetWords and fills lines greedily from the pieces it returns. Substring searches use ordinal
 * comparison. Several methods reject null or negative arguments with argument exceptions.
 * GetTruncatedString passes null through unchanged, and GetFirstLine turns null into an empty
 * string.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vellalia.Common
{
    public static class StringHelper
    {
        /// <summary>
        /// Keeps the first length characters and appends "...", so the result can be three
        /// characters longer than length; ("Hello world", 5) gives "Hello...". Strings within the
        /// limit, and null, come back unchanged.
        /// </summary>
        public static string GetTruncatedString(string description, int length)
        {
            if (length < 0)
                throw new ArgumentException("Parameter has to be equal or larger than zero", "length");

            if (description != null && description.Length > length)
            {
                string tooltipText = description.Substring(0, length);
                tooltipText = string.Format("{0}...", tooltipText);
                return tooltipText;
            }

            return description;
        }

        /// <summary>
        /// Cuts a string into two string with a separator
        /// </summary>
        /// <param name="text">the string</param>
        /// <param name="separator">the separator</param>
        /// <param name="remainingText">string right of the separator</param>
        /// <returns>string left of the separator</returns>
        public static string CutString(string text, string separator, out string remainingText)
        {
            // Splits at the first ordinal match: ("key=value", "=") returns "key" with
            // remainingText "value". Without a match the whole text is returned and remainingText
            // is empty. An empty separator matches at position zero, giving an empty result with
            // the whole text as the remainder.
            if (text == null)
                throw new ArgumentException("Parameter has to be equal or larger than zero", "text");

            int pos = text.IndexOf(separator, StringComparison.Ordinal);
            if (pos >= 0)
            {
                remainingText = text.Substring(pos + separator.Length);
                text = text.Substring(0, pos);
            }
            else
            {
                remainingText = string.Empty;
            }

            return text;
        }

        /// <summary>
        /// Counts number of occurences of given string in another string
        /// </summary>
        /// <param name="text">the string</param>
        /// <param name="value">the search string</param>
        /// <returns>number of occurences</returns>
        public static int CountSubString(string text, string value)
        {
            if (text == null)
                throw new ArgumentNullException("text");

            if (string.IsNullOrEmpty(value))
                throw new ArgumentException("Parameter has to be a string containing at least one character",
                    "value");

            int found = 0;
            int start = 0;
            // Each search resumes after the end of the previous match, so matches never overlap:
            // "aaaa" with "aa" counts 2, not 3.
            while ((start = text.IndexOf(value, start, StringComparison.Ordinal)) != -1)
            {
                start += value.Length;
                found++;
            }

            return found;
        }

        /// <summary>
        /// determines whether the brackets ('(', '<', '{', '[') are paired correctly
        /// </summary>
        /// <param name="text">string to be checked</param>
        /// <param name="bracketsOpen">open bracket</param>
        /// <param name="bracketsClose">closed bracket</param>
        /// <param name="maxLevel">maximum number of brackets that may be open at the same time</param>
        /// <returns>true if brackets match</returns>
        public static bool CheckBrackets(string text, char[] bracketsOpen, char[] bracketsClose, int maxLevel)
        {
            if (text == null)
                throw new ArgumentNullException("text");

            if (bracketsOpen.Length == 0)
                throw new ArgumentException("Parameter has to contain at least one opening bracket", "bracketsOpen");

            if (bracketsClose.Length == 0)
                throw new ArgumentException("Parameter has to contain at least one closing bracket", "bracketsClose");

            if (bracketsOpen.Length != bracketsClose.Length)
                throw new ArgumentException(
                    string.Format("Parameters '{0}' and '{1}' need to have the same amount of " +
                                  " corresponding" + "elements.", bracketsOpen, bracketsClose));

            if (maxLevel < 0)
                throw new ArgumentException("Parameter has to be equal or larger than zero", "maxLevel");

            // The stack holds the closing bracket that each open bracket expects, paired by equal
            // index in the two arrays, and every closer must match the top entry. With "(" ")" and
            // "[" "]", "([)]" fails because ")" arrives while "]" is expected.
            Stack<char> nesting = new Stack<char>();

            for (int i = 0; i < text.Length; i++)
            {
                // A character listed in both arrays is treated only as an opener, because the
                // closer lookup runs only when this lookup fails.
                int index = Array.FindIndex(bracketsOpen, item => item == text[i]);
                if (index >= 0)
                {
                    // Rejects an opener that would exceed maxLevel brackets open at once, so a
                    // maxLevel of 0 rejects any opening bracket.
                    if (nesting.Count == maxLevel)
                    {
                        return false;
                    }

                    nesting.Push(bracketsClose[index]);
                }
                else
                {
                    index = Array.FindIndex(bracketsClose, item => item == text[i]);
                    if (index >= 0)
                    {
                        if (nesting.Count == 0)
                        {
                            return false;
                        }

                        char c = nesting.Pop();
                        if (bracketsClose[index] != c)
                            return false;
                    }
                }
            }

            // if the nesting stack is empty, then all brackets are balanced and we return true, otherwise false.
            return nesting.Count == 0;
        }

        /// <summary>
        /// Runs the same check as the overload below and discards the error position.
        /// </summary>
        public static bool CheckBraces(string text, int maxLevel)
        {
            int errorposition;
            return CheckBraces(text, maxLevel, out errorposition);
        }

        public static bool CheckBraces(string text, int maxLevel, out int errorposition)
        {
            if (maxLevel < 0)
                throw new ArgumentException("Parameter has to be equal or larger than zero", "maxLevel");

            if (text == null)
                throw new ArgumentNullException("text");

            // Only curly braces are counted, and every other bracket kind is ignored.
            // errorposition marks the brace that breaks a rule, or the last index when braces are
            // still open at the end, or -1 on success: "{a{b}" with maxLevel 2 ends at depth 1 and
            // reports 4.
            int curlyBraces = 0;

            for (int i = 0; i < text.Length; i++)
            {
                switch (text[i])
                {
                    case '{':

                        if (curlyBraces == maxLevel)
                        {
                            errorposition = i;
                            return false;
                        }
                        curlyBraces++;
                        break;

                    case '}':

                        if (curlyBraces == 0)
                        {
                            errorposition = i;
                            return false;
                        }

                        curlyBraces--;
                        break;
                }
            }

            bool result = curlyBraces == 0;

            errorposition = result ? -1 : (text.Length - 1);

            return result;
        }

        /// <summary>
        /// Appends to words without clearing it. A new piece starts at a non-separator character
        /// that follows a separator or an opener, or at any opener. The piece before it keeps its
        /// trailing separators apart from spaces: "f(x) a-b" gives "f", "(x)", "a-" and "b".
        /// </summary>
        public static void GetWords(string text, List<string> words)
        {
            char[] istr = new [] {'(', '<', '{', '['};
            char[] sep = new [] {' ', '!', '.', ';', ':', '-', '_', '|', ')', '>', '}', ']', '"', '\'', '+', '*'};

            text = text.Trim();
            int wordstart = 0;
            // Starts true so that the first character opens a piece. It is set again by each
            // separator or opener and cleared once a new piece starts.
            bool inWord = true;

            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                inWord = inWord || sep.Contains(c) || istr.Contains(c);
                bool aftersep = inWord && !sep.Contains(c);
                if (inWord && aftersep)
                {
                    if (wordstart < i)
                        words.Add(text.Substring(wordstart, i - wordstart).Trim());

                    inWord = false;
                    wordstart = i;
                }
            }
            // The last piece is always added, so an empty or all-blank text yields one empty
            // string.
            words.Add(text.Substring(wordstart));
        }

        /// <summary>
        /// Wraps the pieces into lines of at most maxLength characters joined by single spaces,
        /// adding no more than maxLines lines, and returns true only if every piece was placed. "aa
        /// bb cc" with maxLength 5 and maxLines 2 adds "aa bb" and "cc" and returns true.
        /// </summary>
        public static bool GetTextLineFormatted(string line, int maxLength, int maxLines, List<string> text)
        {
            List<string> lineWords = new List<string>();
            GetWords(line, lineWords);

            // Copied to an array because an over-long piece is shortened in place as its head is
            // emitted.
            string[] words = lineWords.ToArray();

            int mergestart = 0;
            int i = 0;
            int curLines = 0;
            // Starting at -1 cancels the separating space counted before the first word of each
            // line.
            int curLineLength = -1;

            while (i < words.Length && curLines < maxLines)
            {
                if (curLineLength + 1 + words[i].Length <= maxLength)
                {
                    curLineLength = curLineLength + 1 + words[i].Length;
                    i++;
                }
                else
                {
                    // If the current line already holds pieces, it is emitted and the same piece
                    // is retried on a fresh line. Otherwise the piece alone is too long, so its
                    // first maxLength characters become a line and the rest is retried.
                    if (mergestart < i)
                    {
                        //write words mergestart to i to one string
                        text.Add(string.Join(" ", words, mergestart, i - mergestart));
                        mergestart = i;
                        curLines++;
                        curLineLength = -1;
                    }
                    else
                    {
                        //write word substring
                        text.Add(words[i].Substring(0, maxLength));
                        words[i] = words[i].Substring(maxLength);
                        curLines++;
                        curLineLength = -1;
                    }
                }
            }

            // curLines is below maxLines here only when every piece fitted, so this adds the last
            // partial line. If maxLines was reached first, the unplaced pieces are dropped and
            // false is returned; a maxLines of 0 adds nothing.
            if (curLines < maxLines)
                text.Add(string.Join(" ", words, mergestart, words.Length - mergestart));

            return i >= words.Length;
        }

        /// <summary>
        /// Trims first, then cuts at the first Environment.NewLine, so the split follows the
        /// platform's line ending: on Windows, a text broken only by "\n" comes back whole.
        /// </summary>
        public static string GetFirstLine(string text)
        {
            if (text == null)
                return string.Empty;

            text = text.Trim();

            int i = text.IndexOf(Environment.NewLine, StringComparison.Ordinal);
            if (i > 0)
            {
                return text.Substring(0, i);
            }
            return text;
        }
    }
}
