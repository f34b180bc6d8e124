namespace Ixvivex.Core.Runtime.Progress
{
    /// <summary>
    /// How an operation progress is shown.
    /// </summary>
    public enum ProgressStyle
    {
        None,
        Continuous,
        Marquee
    }
}
