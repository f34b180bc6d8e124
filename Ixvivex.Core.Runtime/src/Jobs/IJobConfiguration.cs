namespace Ixvivex.Core.Runtime.Jobs
{
    /// <summary>
    /// The configuration of a job.
    /// </summary>
    public interface IJobConfiguration : IConfigurationElement
    {
        string Name { get; }

        string DisplayName { get; }

        string Description { get; }

        /// <summary>
        /// Gets whether the job shows its progress.
        /// </summary>
        bool ShowProgress { get; }
    }
}
