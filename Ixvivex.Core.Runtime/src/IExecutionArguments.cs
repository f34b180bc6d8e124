/*
 * Arguments for one execution: an id, its parameters, the source and active contexts, and the
 * trigger object. A parameter can be read by id directly or through a Try form, and
 * TryGetParameterValue reads its value as T.
 */
using Ixvivex.Core.Runtime.Contexts;
using Ixvivex.Core.Runtime.Parameterization;

namespace Ixvivex.Core.Runtime
{
    public interface IExecutionArguments
    {
        string Id { get; }

        IParameter[] Parameters { get; }

        IContext SourceContext { get; }

        object Trigger { get; }

        IContext[] ActiveContexts { get; }

        bool TryGetParameter(string id, out IParameter parameter);

        bool TryGetParameterValue<T>(string id, out T value);
        IParameter GetParameter(string id);
    }
}
