namespace Ixvivex.Core.Runtime.Filters
{
    /// <summary>
    /// How a string filter's pattern is matched.
    /// </summary>
    public enum FilterMode
    {
        /// <summary>
        /// The pattern holds wildcards (<c>*</c>, <c>?</c>).
        /// </summary>
        Wildcard,
        /// <summary>
        /// The pattern must equal the value.
        /// </summary>
        Exact,
        /// <summary>
        /// The pattern is a regular expression.
        /// </summary>
        Regex
    }
}
