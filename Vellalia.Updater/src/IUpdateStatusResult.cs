namespace Vellalia.Updater
{
    /// <summary>
    /// Result of one update check, as handed to the CheckedForUpdates listeners.
    /// </summary>
    public interface IUpdateStatusResult
    {
        /// <summary>
        /// Gets the most important status of all available version types.
        /// </summary>
        IusStatus QueryStatus { get; }
    }
}
