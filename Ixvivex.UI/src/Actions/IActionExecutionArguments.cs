using Ixvivex.Core.Runtime.Contexts;
using Ixvivex.Core.Runtime.Parameterization;

namespace Ixvivex.UI.Actions
{
    /// <summary>
    /// The object hold by <see cref="IActionEvent"/> that may be casted to <see cref="IHandlerEvent"/>.
    /// </summary>
    public interface IActionExecutionArguments
    {
        /// <summary>
        /// Gets the event trigger.
        /// </summary>
        object Trigger { get; }

        /// <summary>
        /// Gets the event parameters.
        /// </summary>
        IParameter[] Parameters { get; }

        /// <summary>
        /// Gets the event contexts.
        /// </summary>
        IContext[] ActiveContexts { get; }

        /// <summary>
        /// Gets the context that triggered the event.
        /// </summary>
        IContext SourceContext { get; }
    }
}
