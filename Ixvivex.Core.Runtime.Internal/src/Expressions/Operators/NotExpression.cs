/*
 * Implements the not operator by evaluating the single Term and passing its result to
 * EvaluationResult.Not.
 */
namespace Ixvivex.Core.Runtime.Internal.Expressions.Operators {
    using Ixvivex.Core.Runtime.Expressions;
    internal sealed class NotExpression : UnaryExpression {
        protected override IEvaluationResult EvaluateTerm(IEvaluationContext context)
        {
			// (not <expression>)
			return EvaluationResult.Not(Term.Evaluate(context));
		}
		protected override IExpression CreateInstance() {
			return new NotExpression();
		}
	}
}
