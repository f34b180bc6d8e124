/*
 * Produces strings that do not collide with a set of taken strings by adding a counter, either as
 * a "(n)" copy suffix or as padding plus a number. Each generator keeps a case-sensitive set of
 * taken strings, which a constructor seeds. Every string it hands out goes into that set, so later
 * calls avoid it too. A per-source counter, shared by both styles, makes repeated requests for the
 * same source continue numbering instead of starting over. When MaximumLength is above zero,
 * candidates are cut in the middle and marked with ShortenCharacters so the number at the end
 * survives. The static helpers test a given sequence on each check instead and keep no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Ixvivex.Core.Utilities
{
    public class UniqueStringGenerator<T>
    {
        /// <summary>
        /// Matches a counter suffix such as "(3)" at the very end of the string.
        /// </summary>
        private static readonly Regex copyPrefixPattern = new Regex(@"\((\d+)\)$", RegexOptions.Compiled);

        /// <summary>
        /// Holds the strings already taken. It uses the default ordinal, case-sensitive comparer,
        /// so "Item" and "item" count as distinct.
        /// </summary>
        private readonly HashSet<string> m_Index;

        /// <summary>
        /// Zero, the default, means no length limit. Only values above zero trigger shortening.
        /// </summary>
        private int m_MaxLength;

        /// <summary>
        /// Holds the last counter value used for each source string. The copy and increment styles
        /// share it, so mixing them for one source continues from whichever style moved the counter
        /// last.
        /// </summary>
        private readonly Dictionary<string, int> m_ProcessedInputStrings = new Dictionary<string, int>();

        private string m_ShortenChars = "..";

        private string m_PaddingCharacters = "";

        /// <summary>
        /// Used only by the static CreateUniqueString. It leaves m_Index unset because that path
        /// checks names through its own predicate.
        /// </summary>
        private UniqueStringGenerator()
        {
        }

        /// <summary>
        /// Strings that the getter returns more than once collapse into one entry of the set.
        /// </summary>
        public UniqueStringGenerator(IEnumerable<T> sourceObjects, Func<T, string> stringGetter)
        {
            if (sourceObjects == null)
                throw new ArgumentNullException("sourceObjects");
            if (stringGetter == null)
                throw new ArgumentNullException("stringGetter");
            m_Index = new HashSet<string>();
            foreach (var t in sourceObjects)
                m_Index.Add(stringGetter.Invoke(t));
        }

        public UniqueStringGenerator(IEnumerable<string> existingStrings)
        {
            if (existingStrings == null)
                throw new ArgumentNullException("existingStrings");
            m_Index = new HashSet<string>(existingStrings);
        }

        public int MaximumLength
        {
            get { return m_MaxLength; }
            set 
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException("MaximumLength must be non negative value");
                m_MaxLength = value; 
            }
        }

        public string ShortenCharacters
        {
            get { return m_ShortenChars; }
            set 
            {
                if (value == null)
                    throw new ArgumentNullException("ShortenCharacters");
                m_ShortenChars = value; 
            }
        }

        public string PaddingCharacters
        {
            get { return m_PaddingCharacters; }
            set 
            {
                if (value == null)
                    throw new ArgumentNullException("PaddingCharacters");
                m_PaddingCharacters = value; 
            }
        }

        public string CreateUniqueStringAsCopy(string source)
        {
            return CreateUniqueStringAsCopy(source, false);
        }

        public string CreateUniqueStringAsCopy(string source, bool dontChangeIfUnique)
        {
            if (dontChangeIfUnique && !m_Index.Contains(source))
                return source;

            var key = source;

            string newString = key;

            // Copies start counting at 1, so the first collision of "Name" becomes "Name(2)".
            if (!m_ProcessedInputStrings.ContainsKey(key))
                m_ProcessedInputStrings.Add(key, 1);

            // The per-source counter is kept between calls so that repeated copies of the same
            // source keep counting upward instead of retrying low numbers.
            var steps = CreateUniqueStringAsCopyInternal(new Predicate<string>(m_Index.Contains), source, m_ProcessedInputStrings[key], out newString);
            m_ProcessedInputStrings[key] += steps;
            m_Index.Add(newString);
            return newString;
        }

        /// <summary>
        /// Loops until the predicate reports the candidate as free. Each round rewrites the
        /// candidate's trailing "(n)" with the next number. It returns how many attempts were
        /// needed, and the caller adds that to the stored counter.
        /// </summary>
        private int CreateUniqueStringAsCopyInternal(Predicate<string> contains, string source, int startIncrement, out string newString)
        {
            newString = source;
            var start = startIncrement;
            var steps = 0;
            while (contains.Invoke(newString))
            {
                ++steps;
                var match = copyPrefixPattern.Match(newString);
                // An existing "(n)" suffix is replaced instead of stacked, unless the whole string
                // is just the suffix. For "Name(2)" with counter 1 and one step the result is
                // "Name(2)".
                if (match.Success && match.Index > 0)
                    newString = copyPrefixPattern.Replace(newString, String.Format("{0}({1})", PaddingCharacters, start + steps));
                else
                    newString = String.Format("{0}{1}({2})", newString, PaddingCharacters, start + steps);
                // Shortening can change the candidate, so the loop condition re-checks the
                // shortened form rather than the long one.
                if (m_MaxLength > 0)
                    newString = EnsureMaxLength(newString, start, true);
            }
            return steps;
        }

        public string CreateUniqueStringAsIncrement(string source, int startIncrement)
        {
            return CreateUniqueStringAsIncrement(source, startIncrement, false);
        }

        public string CreateUniqueStringAsIncrement(string source, int startIncrement, bool dontChangeIfUnique)
        {
            if (dontChangeIfUnique && !m_Index.Contains(source))
                return source;

            var key = source;

            // Names take the form source + padding + number, e.g. "Item" with padding "_" and
            // start 1 gives "Item_1".
            var target = key + PaddingCharacters + startIncrement;
            // For increments the counter starts at startIncrement, unless an earlier call already
            // stored a counter for this source.
            if (!m_ProcessedInputStrings.ContainsKey(key))
                m_ProcessedInputStrings.Add(key, startIncrement);
            // A free first candidate is still cut to the maximum length. A taken one goes straight
            // to the loop, which shortens each new try.
            if (!m_Index.Contains(target) && m_MaxLength > 0)
                target = EnsureMaxLength(target, startIncrement, false);
            while (m_Index.Contains(target))
            {
                // The stored counter only ever grows, so later calls for the same source continue
                // from the last number used.
                m_ProcessedInputStrings[key]++;
                var i = m_ProcessedInputStrings[key];
                target = key + PaddingCharacters + i;
                if (m_MaxLength > 0)
                    target = EnsureMaxLength(target, i, false);
            }
            m_Index.Add(target);
            return target;
        }

        /// <summary>
        /// Keeps the head of id and the number at its end. For "Category_12" with maximum 8,
        /// padding "_" and marker "..", the overflow is 3 and the suffix is "12". That leaves 11 -
        /// (3+2+2+1) = 3 characters, giving "Cat.._12". In copy mode the suffix is the matched
        /// "(n)", or empty when there is none.
        /// </summary>
        private string EnsureMaxLength(string id, int nextId, bool asCopy)
        {
            if (id.Length <= m_MaxLength)
                return id;
            var rangeLength = id.Length - m_MaxLength;
            var suffix = string.Empty;
            int copyNumLen;
            if (asCopy)
            {
                var match = copyPrefixPattern.Match(id);
                if (match.Success) suffix = match.Groups[0].Value;
            }
            else
            {
                suffix = nextId.ToString();
            }
            copyNumLen = suffix.Length;
            // Subtracting the overflow plus the suffix, marker and padding lengths leaves room for
            // all three. The result can still be shorter than the maximum, because the overflow
            // already includes the suffix.
            return id.Substring(0, id.Length - (rangeLength + copyNumLen + m_ShortenChars.Length + PaddingCharacters.Length)) + m_ShortenChars + PaddingCharacters + suffix;
        }

        public static string CreateUniqueString(IEnumerable<T> sourceObjects, string baseName, Func<T, string> stringGetter)
        {
            return UniqueStringGenerator<T>.CreateUniqueString(sourceObjects, baseName, stringGetter, string.Empty);
        }

        /// <summary>
        /// Each check enumerates sourceObjects again and compares with ordinal string equality. The
        /// result is not recorded anywhere, so two calls with the same inputs return the same
        /// string.
        /// </summary>
        public static string CreateUniqueString(IEnumerable<T> sourceObjects, string baseName, Func<T, string> stringGetter, string paddingCharacters)
        {
            string uniqueString;
            new UniqueStringGenerator<T> {
                PaddingCharacters = paddingCharacters
            }.CreateUniqueStringAsCopyInternal(x => sourceObjects.Any(y => stringGetter.Invoke(y) == x), baseName, 1, out uniqueString);
            return uniqueString;
        }
    }

    /// <summary>
    /// A generator for plain strings, where each string serves as its own key.
    /// </summary>
    public sealed class UniqueNameGenerator : UniqueStringGenerator<string>
    {
        public UniqueNameGenerator(IEnumerable<string> sourceObjects) : base(sourceObjects, x => x)
        {
        }

        public static string CreateUniqueName(IEnumerable<string> sourceObjects, string baseName)
        {
            return UniqueStringGenerator<string>.CreateUniqueString(sourceObjects, baseName, x => x);
        }

        public static string CreateUniqueName(IEnumerable<string> sourceObjects, string baseName, string paddingCharacters)
        {
            return UniqueStringGenerator<string>.CreateUniqueString(sourceObjects, baseName, x => x, paddingCharacters);
        }
    }
}
