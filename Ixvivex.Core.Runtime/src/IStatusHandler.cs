namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// Handles statuses offered by the <see cref="IStatusService"/>.
    /// </summary>
    public interface IStatusHandler
    {
        /// <returns><c>True</c> when the status has been handled and is not offered to further handlers.</returns>
        bool Handle(IStatus status);
    }
}
