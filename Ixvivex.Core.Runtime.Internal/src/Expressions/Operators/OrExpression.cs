/*
 * Implements the or operator: all terms see the same context, any True returns True at once, an
 * Undefined without a True gives Undefined, and no terms gives False.
 */
using Ixvivex.Core.Runtime.Expressions;
namespace Ixvivex.Core.Runtime.Internal.Expressions.Operators {
    internal sealed class OrExpression : MultiArityExpression {
        protected override IEvaluationResult EvaluateCore(IEvaluationContext context)
        {
            // (or <expression>*)
            return EvaluateTermsWithOr(context);
        }
        protected override IExpression CreateInstance() {
            return new OrExpression();
        }
    }
}
