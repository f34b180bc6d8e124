/*
 * Settable state of a progress display: title, message, style, and an integer Minimum to Maximum
 * range with a current Value.
 */
namespace Ixvivex.UI.Progress
{
    public interface IOperationProgressDisplay
    {
        string Title { get; set; }

        int Minimum { get; set; }

        int Maximum { get; set; }

        int Value { get; set; }

        ProgressBarStyle Style { get; set; }

        string Message { get; set; }
    }
}
