namespace Ixvivex.Core.Runtime.Filters
{
    /// <summary>
    /// Whether a string filter compares case-sensitively.
    /// </summary>
    public enum FilterComparison
    {
        CaseSensitive,
        CaseInsensitive
    }
}
