/*
 * Visual styles a progress bar can use, chosen through IOperationProgressDisplay.Style.
 */
namespace Ixvivex.UI.Progress
{
    public enum ProgressBarStyle
    {
        Blocks = 0,
        Continuous = 1,
        Marquee = 2,
    }
}
