/*
 * Implements the and operator: all terms are evaluated against the same context with three-valued
 * And, so any False wins over Undefined, and no terms gives True.
 */
namespace Ixvivex.Core.Runtime.Internal.Expressions.Operators {
	using Ixvivex.Core.Runtime.Expressions;
	internal sealed class AndExpression : MultiArityExpression	{
        protected override IEvaluationResult EvaluateCore(IEvaluationContext context)
        {
			// (and <expression>*)
			return EvaluateTermsWithAnd(context);
		}
		protected override IExpression CreateInstance() {
			return new AndExpression();
		}
	}
}
