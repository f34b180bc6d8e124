namespace Ixvivex.Core.Runtime.Progress
{
    /// <summary>
    /// Settings of an operation progress.
    /// </summary>
    public interface IOperationProgressSettings
    {
        /// <summary>
        /// Gets whether the progress is shown only after <see cref="DelayDisplayMilliseconds"/>.
        /// </summary>
        bool DelayDisplay { get; }

        int DelayDisplayMilliseconds { get; }
    }
}
