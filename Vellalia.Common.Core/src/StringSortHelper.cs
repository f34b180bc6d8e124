using System;
using System.Globalization;

namespace Vellalia.Common.Core
{
    /// <summary>
    /// Contains static methods that helps sorting strings.
    /// </summary>
    public static class StringSortHelper
    {
        /// <summary>
        /// Compares two strings in a "Natural Order" by grouping numbers contained within
        /// a string together.
        /// </summary>
        /// <param name="strA">first string</param>
        /// <param name="strB">second string</param>
        /// <remarks>Case insensitive.</remarks>
        public static int CompareNatural(string strA, string strB)
        {
            // Uses the current culture, so the order can change with the thread's culture.
            return CompareNatural(strA, strB, CultureInfo.CurrentCulture, CompareOptions.IgnoreCase);
        }

        /// <summary>
        /// Compares two strings in a "Natural Order" by grouping numbers contained within
        /// a string together.
        /// </summary>
        /// <param name="strA">first string</param>
        /// <param name="strB">second string</param>
        /// <param name="culture">Culture.</param>
        /// <param name="options"> Compare options passed to the .NET compare methods. For
        /// example: CompareOptions.IgnoreCase</param>
        public static int CompareNatural(string strA, string strB, CultureInfo culture, CompareOptions options)
        {
            // firstDistance holds a weaker difference (text that differs only by the compare
            // options, or digits from different scripts) that is used only if nothing stronger
            // decides; firstOption records which kind set it.
            CompareInfo cmpinfo = culture.CompareInfo;
            int posA, posB;
            int lenA, lenB;
            int firstDistance = 0;
            int firstOption = 0;

            posA = 0;
            posB = 0;
            // Throws for a null string.
            while (posA < strA.Length && posB < strB.Length)
            {
                bool digitA = Char.IsDigit(strA[posA]);
                bool digitB = Char.IsDigit(strB[posB]);
                if (digitA != digitB)
                {
                    // A digit run against a text run is decided by ordinary culture comparison
                    // from this point on.
                    return cmpinfo.Compare(strA, posA, strB, posB, options);
                }
                if (!digitA && !digitB)
                {
                    lenA = posA + 1;
                    while (lenA < strA.Length && !Char.IsDigit(strA[lenA]))
                    {
                        lenA++;
                    }
                    lenB = posB + 1;
                    while (lenB < strB.Length && !Char.IsDigit(strB[lenB]))
                    {
                        lenB++;
                    }


                    // Compares only the text runs up to the next digit, so "a10" and "a9" reach
                    // the number branch with equal prefixes.
                    int parcialRes = cmpinfo.Compare(strA, posA, lenA - posA, strB, posB, lenB - posB, options);
                    if (parcialRes != 0)
                    {
                        string strTmpA = strA.Substring(posA, lenA - posA);
                        string strTmpB = strB.Substring(posB, lenB - posB);
                        // If appending different suffixes does not change the outcome, the text
                        // runs already differ strongly, so that difference decides the whole
                        // comparison.
                        if (cmpinfo.Compare(strTmpA + "1", strTmpB + "2", options) ==
                            cmpinfo.Compare(strTmpA + "2", strTmpB + "1", options))
                        {
                            return cmpinfo.Compare(strA, posA, strB, posB, options);
                        }

                        // Otherwise the difference is kept as a tie-breaker, and only the first
                        // one found is remembered.
                        if (firstOption < 1)
                        {
                            firstDistance = parcialRes;
                            firstOption = 1;
                        }
                    }

                    posA = lenA;
                    posB = lenB;
                }
                else
                {
                    // character that stands for zero in the script of the first digit
                    char minusA = (char) (strA[posA] - (int) Char.GetNumericValue(strA[posA]));
                    char minusB = (char) (strB[posB] - (int) Char.GetNumericValue(strB[posB]));

                    // skip leading zeros
                    lenA = posA;
                    // Leading zeros are skipped so that "007" and "7" compare by value.
                    while (lenA < strA.Length && strA[lenA] == minusA)
                    {
                        lenA++;
                    }
                    lenB = posB;
                    while (lenB < strB.Length && strB[lenB] == minusB)
                    {
                        lenB++;
                    }

                    int minusDistance = 0;

                    do
                    {
                        digitA = lenA < strA.Length && Char.IsDigit(strA[lenA]);
                        digitB = lenB < strB.Length && Char.IsDigit(strB[lenB]);

                        int numA = digitA ? (int) Char.GetNumericValue(strA[lenA]) : 0;
                        int numB = digitB ? (int) Char.GetNumericValue(strB[lenB]) : 0;

                        // only digits of the same script belong to the number
                        if (digitA && (char) (strA[lenA] - numA) != minusA)
                        {
                            digitA = false;
                        }

                        if (digitB && (char) (strB[lenB] - numB) != minusB)
                        {
                            digitB = false;
                        }

                        if (digitA && digitB)
                        {
                            // Only the first differing digit is recorded; with equal digit counts
                            // it decides, so 123 < 129.
                            if (numA != numB && minusDistance == 0)
                            {
                                // the first differing digit decides for numbers of equal length
                                minusDistance = numA < numB ? -1 : 1;
                            }
                            lenA++;
                            lenB++;
                        }
                    } while (digitA && digitB);


                    // the number with more digits is the larger one
                    if (digitA != digitB)
                    {
                        // Once one number ends before the other, the longer one is larger, so "9"
                        // < "10" even though '9' > '1'.
                        return digitA ? 1 : -1;
                    }
                    if (minusDistance != 0)
                    {
                        return minusDistance;
                    }

                    // equal numbers: the one with more leading zeros comes first
                    int lengthTotalA = lenA - posA;
                    int lengthTotalB = lenB - posB;
                    if (lengthTotalA != lengthTotalB)
                    {
                        // For equal values, more leading zeros sort first: "007" comes before
                        // "07".
                        return lengthTotalA > lengthTotalB ? -1 : 1;
                    }

                    if (minusA != minusB && firstOption < 2)
                    {
                        // numbers written in different scripts: their first characters are
                        // compared as default
                        firstDistance = cmpinfo.Compare(strA, posA, 1, strB, posB, 1, options);
                        firstOption = 2;
                    }

                    // set next postion
                    posA = lenA;
                    posB = lenB;
                }
            }

            // Once one string runs out, the shorter one (the prefix) sorts first.
            if (posA < strA.Length || posB < strB.Length)
            {
                return posA >= strA.Length ? -1 : 1;
            }
            if (firstDistance != 0)
            {
                return firstDistance;
            }
            return 0;
        }
    }
}
