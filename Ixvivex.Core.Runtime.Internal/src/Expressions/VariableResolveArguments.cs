/*
 * An immutable argument holder for resolving one variable: a name, the evaluation context to
 * resolve it in, and an optional arguments string.
 */
using Ixvivex.Core.Runtime.Expressions;

namespace Ixvivex.Core.Runtime.Internal.Expressions
{
    internal sealed class VariableResolveArguments : IVariableResolveSpecification
    {
        public VariableResolveArguments(string name, IEvaluationContext context)
        {
            Name = name;
            Context = context;
        }

        public VariableResolveArguments(string name, IEvaluationContext context, string arguments)
            : this(name, context)
        {
            Arguments = arguments;
        }

        public string Name { get; private set; }

        /// <summary>
        /// Null when the two-argument constructor is used.
        /// </summary>
        public string Arguments { get; private set; }

        public IEvaluationContext Context { get; private set; }
    }
}
