/*
 * Two case-insensitive equality checks on strings: one compares raw character codes, the other
 * uses invariant-culture rules. Both go through String.Compare, so two nulls match and a null
 * never matches a non-null string.
 */
using System;

namespace Vellalia.LiveLinks.Utilities
{
    public static class StringHelper
    {
        public static bool StringsMatchOrdinalIgnoreCase(this string value1, string value2)
        {
            return
                String.Compare(value1, value2, StringComparison.OrdinalIgnoreCase) == 0;
        }

        public static bool StringsMatchInvariantCultureIgnoreCase(string value1, string value2)
        {
            return
                String.Compare(value1, value2, StringComparison.InvariantCultureIgnoreCase) == 0;
        }
    }
}
