using System;

namespace Ixvivex.Core.Runtime.Expressions
{
    /// <summary>
    /// An expression with its last result, re-evaluated when the evaluation context changes.
    /// </summary>
    public interface IEvaluationReference
    {
        IExpression Expression { get; }

        IEvaluationResult Result { get; }

        bool ContextHasChanged { get; }

        IEvaluationReference Evaluate(IEvaluationContext context);

        IEvaluationReference ContextChanged();

        ExpressionInformation CollectExpressionInfo();

        event EventHandler EvaluationContextChanged;
    }
}
