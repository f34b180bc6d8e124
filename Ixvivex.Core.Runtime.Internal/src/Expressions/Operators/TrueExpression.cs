/*
 * Constant expression that evaluates to True whatever the context holds; it reads no variables, so
 * CollectExpressionInfo records nothing and a clone is just a new instance.
 */
namespace Ixvivex.Core.Runtime.Internal.Expressions.Operators {
    using Ixvivex.Core.Runtime.Expressions;
	internal sealed class TrueExpression : Expression {
        public override void CollectExpressionInfo(ExpressionInformation info)
        {
        }
        protected override IEvaluationResult EvaluateCore(IEvaluationContext context)
        {
            return EvaluationResult.True;
        }
		protected override IExpression CreateInstance() {
			return new TrueExpression();
		}
	}
}
