namespace Ixvivex.Core.Runtime.Expressions
{
    /// <summary>
    /// References an expression that always yields false.
    /// </summary>
    public class AlwaysFalseReference : AlwaysReference
    {

        /// <summary>
        /// Parameterless constructor.
        /// </summary>
        public AlwaysFalseReference()
        {
            // Set by the constructor, so Expression is never null for this type.
            Expression = new FalseExpression();
        }

        /// <summary>
        /// Inner implementation of a <see cref="EvaluationResult.False"/> expression.
        /// </summary>
        public class FalseExpression : Expression
        {
            /// <summary>
            /// Creates an instance of the object.
            /// </summary>
            /// <returns>
            /// An instance of the object.
            /// </returns>
            protected override IExpression CreateInstance()
            {
                // Has no state to copy, so a new instance is a complete clone.
                return new FalseExpression();
            }

            /// <summary>
            /// Allows the object to collect expression information
            /// for evaluation optimizations.
            /// </summary>
            /// <param name="info">
            /// Information container to add expression information to.
            /// </param>
            public override void CollectExpressionInfo(ExpressionInformation info)
            {
            }

            /// <summary>
            /// Evaluation function.
            /// </summary>
            /// <param name="context">
            /// Context of the evaluation. 
            /// </param>
            /// <returns>
            /// Result of the evaluation.
            /// </returns>
            protected override IEvaluationResult EvaluateCore(IEvaluationContext context)
            {
                // Ignores the context and returns the shared False instance.
                return EvaluationResult.False;
            }
        }
    }
}
