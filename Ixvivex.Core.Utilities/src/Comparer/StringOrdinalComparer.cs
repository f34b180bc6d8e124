using System.Collections.Generic;

namespace Ixvivex.Core.Utilities.Comparer
{
    /// <summary>
    /// Compares by UTF-16 code unit values and ignores culture, so "Z" sorts before "a". Null sorts
    /// before any string.
    /// </summary>
    public class StringOrdinalComparer : IComparer<string>
    {
        /// <summary>
        /// Compares the specified x.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        public int Compare(string x, string y)
        {
            return string.CompareOrdinal(x, y);
        }

        /// <summary>
        /// The default
        /// </summary>
        public static readonly IComparer<string> Default = new StringOrdinalComparer();

    }
}
