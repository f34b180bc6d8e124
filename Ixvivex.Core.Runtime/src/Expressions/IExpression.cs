namespace Ixvivex.Core.Runtime.Expressions
{
    /// <summary>
    /// An expression evaluated against an evaluation context.
    /// </summary>
    public interface IExpression
    {
        IEvaluationResult Evaluate(IEvaluationContext context);

        /// <summary>
        /// Adds what the expression accesses (variables, properties, ...) to <paramref name="info"/>.
        /// </summary>
        void CollectExpressionInfo(ExpressionInformation info);

        ExpressionInformation ComputeExpressionInfo();

        IExpression Clone();
    }
}
