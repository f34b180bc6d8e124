using System;
using System.Globalization;

namespace Vellalia.Common
{
    public static class StringSortHelper
    {

        /// <summary>
        /// Uses the current culture and ignores case.
        /// </summary>
        public static int CompareNatural(string strA, string strB)
        {
            return CompareNatural(strA, strB, CultureInfo.CurrentCulture, CompareOptions.IgnoreCase);
        }

        /// <summary>
        /// Compares two <see cref="T:System.String"/> objects by converting any embedded number strings into numeric values
        /// and then comparing these values to return an indication of the strings' relative values.
        /// </summary>
        /// <param name="strA">The first <see cref="T:System.String"/> to compare.</param>
        /// <param name="strB">The second <see cref="T:System.String"/> to compare.</param>
        /// <returns>
        /// A signed number indicating the relative lexical values of strA and strB.
        /// <list type="table">
        ///     <listheader>
        ///         <term>Return Value</term>
        ///         <description>Description</description>
        ///     </listheader>
        ///     <item>
        ///         <term>Less than zero</term> 
        ///         <description>strA is less than strB.</description> 
        ///     </item>
        ///     <item>
        ///         <term>Zero</term>
        ///         <description>strA equals strB.</description>
        ///     </item>
        ///     <item>
        ///         <term>Greater than zero</term>
        ///         <description>strA is greater than strB.</description>
        ///     </item>
        /// </list>
        /// </returns>
        public static int CompareNatural(string strA, string strB, CultureInfo culture, CompareOptions options)
        {
            // Non-digit sections are compared with the culture's rules, while digit runs are
            // compared by value, so "a2" sorts before "a10".
            CompareInfo cmp = culture.CompareInfo;

            int iA = 0, iB = 0;         // Current positions
            int nRet = 0;               // Return value
            int nHighestDiff = 0;       // Highest positional difference

            //length of the strings
            int lengthA = strA.Length;
            int lengthB = strB.Length;

            while (iA < lengthA && iB < lengthB)
            {
                // Is the content we're comparing a digit or not?
                bool isDigitA = char.IsDigit(strA[iA]);
                bool isDigitB = char.IsDigit(strB[iB]);

                // String sections differ in composition - stop looking.
                // (When non-numerical string parts are occur at different points in the string
                // we don't perform a numerical comparison - it's a literal one).
                if (isDigitA != isDigitB)
                {
                    // If one string has a digit where the other has text, the rest of both strings
                    // is compared as plain text.
                    return cmp.Compare(strA, iA, strB, iB, options);
                }

                // Are we looking at non-numerical strings?
                if (!isDigitA && !isDigitB)
                {
                    int startA = iA; // Start of current section
                    int startB = iB; // Start of current section

                    // Move iA/B to end of non-numerical section
                    while (++iA < lengthA && !char.IsDigit(strA[iA])) ;
                    while (++iB < lengthB && !char.IsDigit(strB[iB])) ;

                    // Compare the non-numerical sections
                    int ret = cmp.Compare(strA, startA, iA - startA, strB, startB, iB - startB, options);

                    // If the compared section has non matching content - remember this result.
                    if (ret != 0)
                    {
                        string substrA = strA.Substring(startA, iA - startA);
                        string substrB = strB.Substring(startB, iB - startB);

                        // consider 'Q#' vs 'Q +' to be equivalent fillers:
                        if (cmp.Compare(substrA + "1", substrB+"2", options) ==
                            cmp.Compare(substrA + "2", substrB+"1", options))
                        {
                            //skip for "filling" strings
                            return cmp.Compare(strA, startA, strB, startB, options);
                        }

                        // A text difference is only remembered, so later number differences still
                        // take precedence.
                        if (nHighestDiff < 1)
                        {
                            nRet = ret;
                            nHighestDiff = 1;
                        }
                    }
                }
                else
                {
                    // We use GetNumericValue here instead of Convert.ToInt32(string)
                    // safe in the knowledge we are only converting single digit strings.

                    // determine the zero character of the digit set used by each string.
                    char zeroA = (char) (strA[iA] - (int) char.GetNumericValue(strA[iA]));
                    char zeroB = (char) (strB[iB] - (int) char.GetNumericValue(strB[iB]));

                    // Skip the leading zeros of both numbers.
                    int zeroCount = 0;

                    int leadStartA = iA; // Indx of start of numeric section - accounting for zeros
                    int leadStartB = iB; // Indx of start of numeric section - accounting for zeros

                    while (leadStartA < lengthA && zeroA == strA[leadStartA]) leadStartA++;
                    while (leadStartB < lengthB && zeroB == strB[leadStartB]) leadStartB++;

                    // Compare the digits pairwise until one of the numbers ends.
                    for (;;)
                    {
                        isDigitA = leadStartA < lengthA && char.IsDigit(strA[leadStartA]);
                        isDigitB = leadStartB < lengthB && char.IsDigit(strB[leadStartB]);

                        int numA = isDigitA ? (int) char.GetNumericValue(strA[leadStartA]) : 0;
                        int numB = isDigitB ? (int) char.GetNumericValue(strB[leadStartB]) : 0;

                        // A digit of another digit set ends the number:
                        if (isDigitA && (char) (strA[leadStartA] - numA) != zeroA)
                            isDigitA = false;
                        if (isDigitB && (char) (strB[leadStartB] - numB) != zeroB)
                            isDigitB = false;

                        if (isDigitA && isDigitB)
                        {
                            // Remember the first differing digit.
                            if (numA != numB && zeroCount == 0)
                                zeroCount = numA < numB ? -1 : +1;

                            leadStartA++;
                            leadStartB++;
                        }

                        // break loop now - one of the numbers has ended
                        if (!isDigitA || !isDigitB) break;
                    }


                    // One number has more digits - the longer one is greater.
                    if (isDigitA != isDigitB)
                    {
                        return isDigitA ? +1 : -1;
                    }
                    if (zeroCount != 0)
                        return zeroCount;

                    // The numbers are equal. Set the trailing positions (endpoints of both numbers).

                    int endA = leadStartA - iA;
                    int endB = leadStartB - iB;

                    // CASE: different amount of leading zeros - the number with more zeros goes first.
                    if (endA != endB)
                    {
                        return endA <= endB ? +1 : -1;
                    }
                    
                    // CASE: equal numbers written with different digit characters.
                    if (zeroA != zeroB && nHighestDiff < 2)
                    {
                        nRet = cmp.Compare(strA, iA, 1, strB, iB, 1, options);
                        nHighestDiff = 2;
                    }

                    // Advance iA, iB behind the numbers.
                    iA = leadStartA;
                    iB = leadStartB;
                }
            }
            
            // Not all text in one string has been compared.
            if (iA < lengthA || iB < lengthB)
            {
                // The string that has been compared completely goes first.
                return iA >= lengthA ? -1 : +1;
            }

            // Return a stored difference of the compared sections.
            if (nRet != 0) return nRet;

            // There were no comparison differences.
            return 0;
        }
    }
}
