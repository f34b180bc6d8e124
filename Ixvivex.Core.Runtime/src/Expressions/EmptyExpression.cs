namespace Ixvivex.Core.Runtime.Expressions
{
    /// <summary>
    /// An empty expression.
    /// </summary>
    public class EmptyExpression : IExpression
    {

        /// <summary>
        /// Evaluates the expression by a given context.
        /// </summary>
        /// <param name="context">
        /// The context in which to evaluate the expression.
        /// </param>
        /// <returns>
        /// Always <see cref="EvaluationResult.True"/>.
        /// </returns>
        public IEvaluationResult Evaluate(IEvaluationContext context)
        {
            // Returns the shared True instance regardless of the context, even when it is null.
            return EvaluationResult.True;
        }

        /// <summary>
        /// Allows the object to collect expression information
        /// for evaluation optimizations.
        /// </summary>
        /// <param name="info">
        /// Information container to add expression information to.
        /// </param>
        public void CollectExpressionInfo(ExpressionInformation info)
        {
        }

        /// <summary>
        /// Creates and returns the traits of this expression, including
        /// properties such as whether the default variable was accessed,
        /// system variables were accessed and a full list of accessed
        /// variables. This is a heavyweight operation.
        /// </summary>
        /// <returns>
        /// The <see cref="ExpressionInformation"/> for this expression.
        /// </returns>
        public ExpressionInformation ComputeExpressionInfo()
        {
            // A fresh empty info on each call, so callers may merge into it freely.
            return new ExpressionInformation();
        }

        /// <summary>
        /// Clones the expression.
        /// </summary>
        /// <returns>
        /// A cloned instance of the expression.
        /// </returns>
        public IExpression Clone()
        {
            // Has no state, so a new instance is an exact clone.
            return new EmptyExpression();
        }
    }
}
