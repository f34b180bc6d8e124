/*
 * Declares what a command's execution receives: the context it comes from, the active contexts,
 * the trigger object and the parameters, which can be looked up by id.
 */
using Ixvivex.Core.Runtime.Contexts;
using Ixvivex.Core.Runtime.Parameterization;

namespace Ixvivex.Core.Runtime.Commands
{
    /// <summary>
    /// The arguments a command is executed with.
    /// </summary>
    public interface ICommandExecutionArguments
    {
        IContext SourceContext { get; }

        IContext[] ActiveContexts { get; }

        object Trigger { get; }

        IParameter[] Parameters { get; }

        bool TryGetParameter(string id, out IParameter parameter);

        bool TryGetParameterValue<T>(string id, out T value);

        IParameter GetParameter(string id);
    }
}
