/*
 * Constant expression that evaluates to False whatever the context holds; it reads no variables,
 * so CollectExpressionInfo records nothing.
 */
namespace Ixvivex.Core.Runtime.Internal.Expressions.Operators {
    using Ixvivex.Core.Runtime.Expressions;
	internal sealed class FalseExpression : Expression {
        public override void CollectExpressionInfo(ExpressionInformation info)
        {
        }
        protected override IEvaluationResult EvaluateCore(IEvaluationContext context)
        {
            return EvaluationResult.False; 
        }
        protected override IExpression CreateInstance() {
            return new FalseExpression(); 
        }
    }
}
