/*
 * Declares execution input: an id, a parameter array, a trigger object, and lookup of parameters
 * or their typed values by id.
 */
namespace Vellalia.Common.Core.Runtime
{
    public interface IExecutionArguments
    {
        string Id { get; }
        IParameter[] Parameters { get; }
        object Trigger { get; }
        bool TryGetParameter(string id, out IParameter parameter);
        bool TryGetParameterValue<T>(string id, out T value);
        IParameter GetParameter(string id);
    }
}
