using System.Collections.Generic;

namespace Vellalia.LiveLinks.Windows.Xls
{
    /// <summary>Conversion methods for <see cref="InteropUsage"/> values.</summary>
    public static class InteropUsageExtensions
    {
        private const string InteropSmart = "smart";
        private const string InteropNone = "none";
        private const string InteropOnly = "only";
        /// <summary>
        /// Two spellings are accepted for OnlyIfAvailable; both convert to the same value.
        /// </summary>
        private const string InteropOnlyIfAvailable = "onlyifavailable";        
        private const string InteropOnlyIfAvailableAlternative = "ifavailable";

        private static List<string> m_InteropItemsKeys;
        private static Dictionary<string, string> m_InteropAlternativeKeys;

        private static Dictionary<string, InteropUsage> m_InteropUsageByKey;

        static InteropUsageExtensions()
        {
            // Only these three are offered through ItemKeys; the OnlyIfAvailable spellings convert
            // but are not listed.
            m_InteropItemsKeys = new List<string> { InteropSmart, InteropNone, InteropOnly };

            m_InteropAlternativeKeys = new Dictionary<string, string>();
            // Both alternative spellings map to string.Empty in GetPrimaryItemValue.
            m_InteropAlternativeKeys.Add(InteropOnlyIfAvailable, string.Empty);
            m_InteropAlternativeKeys.Add(InteropOnlyIfAvailableAlternative, string.Empty);


            m_InteropUsageByKey = new Dictionary<string, InteropUsage>();
            m_InteropUsageByKey.Add(InteropSmart, InteropUsage.Smart);
            m_InteropUsageByKey.Add(InteropNone, InteropUsage.None);
            m_InteropUsageByKey.Add(InteropOnly, InteropUsage.Only);
            m_InteropUsageByKey.Add(InteropOnlyIfAvailable, InteropUsage.OnlyIfAvailable);
            m_InteropUsageByKey.Add(InteropOnlyIfAvailableAlternative, InteropUsage.OnlyIfAvailable);
        }

        /// <summary>List of possible values.</summary>
        public static IEnumerable<string> ItemKeys => m_InteropItemsKeys;

        /// <summary>Returns a primary value for a parameter.</summary>
        /// <param name="value">Value to check.</param>
        /// <returns>Primary value for the value.</returns>
        public static string GetPrimaryItemValue(string value)
        {
            // Matching ignores case and surrounding whitespace. A null value throws here, and a
            // value that is neither a listed nor an alternative key throws KeyNotFoundException at
            // the lookup below.
            value = value.Trim().ToLower();

            if (m_InteropItemsKeys.Contains(value))
            {
                return value;
            }

            return m_InteropAlternativeKeys[value];
        }

        /// <summary>Tries to convert a value to a InteropUsage value.</summary>
        /// <param name="value">Value to try to convert.</param>
        /// <param name="interopUsage">Resulting value.</param>
        /// <param name="failure">Message explaining what, in case of failure.</param>
        /// <returns>True for success, false in case of failure.</returns>
        public static bool TryConvert(string value, out InteropUsage interopUsage, out string failure)
        {
            // Null or empty fails before trimming; whitespace-only gets past this check and fails
            // at the lookup instead.
            if (string.IsNullOrEmpty(value))
            {
                interopUsage = InteropUsage.Smart;
                failure = "Value is empty or not assigned";
                return false;
            }

            // " Smart " and "SMART" both convert; the failure message quotes the input before
            // trimming.
            var realValue = value.Trim().ToLower();

            if (!m_InteropUsageByKey.TryGetValue(realValue, out interopUsage))
            {
                // The out value is set to Smart even on failure, so callers must check the return
                // value.
                interopUsage = InteropUsage.Smart;
                failure = $"Failed to convert value '{value}'.";
                return false;
            }

            failure = string.Empty;
            return true;
        }
    }
}
