/*
 * Expression that evaluates to EvaluationResult.Undefined in every context, reports no variable
 * access and clones into a fresh instance.
 */
using Ixvivex.Core.Runtime.Expressions;

namespace Ixvivex.Core.Runtime.Internal.Expressions.Operators
{
    sealed class UndefinedExpression : Expression
    {
        /// <summary>
        /// Left empty because the expression reads no variables.
        /// </summary>
        public override void CollectExpressionInfo(ExpressionInformation info)
        {
        }

        protected override IEvaluationResult EvaluateCore(IEvaluationContext context)
        {
            return EvaluationResult.Undefined;
        }

        protected override IExpression CreateInstance()
        {
            return new UndefinedExpression();
        }
    }
}
