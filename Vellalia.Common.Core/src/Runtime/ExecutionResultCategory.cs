/*
 * Lists execution outcomes. FailureWithAffectedItem shares the underlying value of Failed, so the
 * two compare equal.
 */
namespace Vellalia.Common.Core.Runtime
{
    public enum ExecutionResultCategory
    {
        Undefined,
        Succeeded,
        Aborted,
        Canceled,
        Skipped,
        Failed,
        FailedFatally,
        FailureWithAffectedItem = Failed
    }
}
