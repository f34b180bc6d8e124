namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// Offers statuses to the registered status handlers.
    /// </summary>
    public interface IStatusService
    {
        void HandleStatus(IStatus status);

        void AddHandler(string id, string name, string description, string priority, string implementation);

        void AddHandler(string id, string name, string description, string priority, IStatusHandler instance);

        void RemoveHandler(string id);
    }
}
