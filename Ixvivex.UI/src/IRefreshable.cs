namespace Ixvivex.UI
{
    /// <summary>
    /// Defines an interface refreshing content of any object.
    /// </summary>
    public interface IRefreshable
    {
        /// <summary>
        /// Refreshes its content.
        /// </summary>
        void Refresh();

        /// <summary>
        /// Refreshes content silently.
        /// </summary>
        void RefreshSilently();
    }
}
