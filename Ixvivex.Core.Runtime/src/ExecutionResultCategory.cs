/*
 * Outcome kinds of an execution; Undefined, listed first, is the default.
 */
namespace Ixvivex.Core.Runtime
{
    public enum ExecutionResultCategory
    {
        Undefined,
        Succeeded,
        Aborted,
        Canceled,
        Skipped,
        Failed,
        FailedFatally
    }
}
