/*
 * Status bar contract where each user is registered by name with its segments. Text is set and
 * read per user and segment name, one user can hold focus at a time, and changes are reported
 * through StatusChanged and SegmentsChanged.
 */
namespace Ixvivex.UI.Workbench
{
    public interface IStatusBarService
    {
        /// <summary>
        /// The segments are passed as params, so zero segments is a valid call.
        /// </summary>
        void RegisterUser(string name, params StatusBarSegment[] segments);

        void DeregisterUser(string name);

        bool IsRegistered(string username);

        void SetStatusText(string owner, string name, string text);

        string GetStatusText(string user, string name);

        StatusBarSegment[] GetStatusBarSegments(string user);

        StatusBarSegment GetStatusBarSegment(string user, string name);

        string[] GetUsers();

        void AcquireFocus(string user);

        void ReleaseFocus();

        string GetCurrentFocus();

        event OnStatusChange StatusChanged;

        event OnSegmentsChange SegmentsChanged;
        
        void NotifyStatusChanged(string user, string name);
    }
}
