/*
 * Translates each string of a list through a "key=value|key=value" table. Strings with no entry
 * stay unchanged, and the list order is kept.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Vellalia.Common.Core
{
    public static class LocalizationHelper
    {
        public static string[] GetLocalizedList(string originalString, IList<string> list)
        {
            string[] pairs = originalString.Split(new Char[] { '|' });
            string[] retval = new string[list.Count];
            StringDictionary dictionary = new StringDictionary();
            int iList;

            foreach (string s in pairs)
            {
                int idxEquals = s.IndexOf('=');
                if (idxEquals >= 0)
                {
                    // The string is split at the first '=' only, and key and value are trimmed.
                    // Pieces without '=' are skipped. StringDictionary treats keys
                    // case-insensitively, and a repeated key makes Add throw ArgumentException.
                    dictionary.Add(s.Substring(0, idxEquals).Trim(), s.Substring(idxEquals + 1).Trim());
                }
            }
            iList = 0;
            foreach (string s in list)
            {
                // Example: "Yes = Ja|No=Nein" with the list [Yes, Maybe] gives [Ja, Maybe].
                retval[iList] = dictionary.ContainsKey(s) ? dictionary[s] : s;
                ++iList;
            }
            return retval;
        }
    }
}
