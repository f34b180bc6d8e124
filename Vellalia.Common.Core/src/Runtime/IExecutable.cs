/*
 * Declares one method that runs with given arguments and returns a result.
 */
namespace Vellalia.Common.Core.Runtime
{
    public interface IExecutable
    {
        IExecutionResult Execute(IExecutionArguments arguments);
    }
}
