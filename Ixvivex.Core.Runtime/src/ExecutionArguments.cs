/*
 * An immutable argument bundle holding an id, the source and active contexts, a trigger object and
 * the parameters, with the parameters handled by the ParameterArguments base. All properties are
 * get-only and set once in the constructor.
 */
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.Core.Runtime.Contexts;
using Ixvivex.Core.Runtime.Parameterization;

namespace Ixvivex.Core.Runtime
{
    public sealed class ExecutionArguments : ParameterArguments, IExecutionArguments
    {
        /// <summary>
        /// Values are stored exactly as given, without checks; ActiveContexts keeps the caller's
        /// array reference, so later changes to that array are visible here.
        /// </summary>
        public ExecutionArguments (string       id,
                                   IContext     sourceContext,
                                   IContext[]   activeContexts,
                                   IParameter[] parameters,
                                   object       trigger) : base ( parameters )
        {
            Id             = id;
            SourceContext  = sourceContext;
            ActiveContexts = activeContexts;
            Trigger        = trigger;
        }

        /// <summary>
        /// The arguments a command handler passes to its executable; the id is the handler's.
        /// </summary>
        public ExecutionArguments (ICommandHandler                   commandHandler,
                                   ICommandHandlerExecutionArguments arguments)
            : this ( commandHandler.Id, arguments.SourceContext, arguments.ActiveContexts, arguments.Parameters, arguments.Trigger )
        {
        }

        public string Id { get; }

        public object Trigger { get; }

        public IContext[] ActiveContexts { get; }

        public IContext SourceContext { get; }
    }
}
