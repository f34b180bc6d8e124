/*
 * Declares the variables an expression is evaluated with: named values, a default variable, and
 * the contexts added to it. A resolver covers variables that are not stored but resolved from a
 * specification of name, arguments and context. Clone returns another context.
 */
using System.Collections.Generic;
using Ixvivex.Core.Runtime.Contexts;

namespace Ixvivex.Core.Runtime.Expressions
{
    /// <summary>
    /// The variables an expression is evaluated with.
    /// </summary>
    public interface IEvaluationContext
    {
        IVariableResolver VariableResolver { get; set; }

        object DefaultVariable { get; set; }

        bool TryGetVariable(string name, out object value);

        bool HasVariable(string name);

        bool TryResolveVariable(IVariableResolveSpecification specification, out object value);

        void AddVariable(string name, object value);

        void AddContexts(IEnumerable<IContext> contexts);

        void AddContext(IContext context);

        IEvaluationContext Clone();
    }
}
