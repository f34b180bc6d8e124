/*
 * Applies the terms to every element of the enumerable default variable and combines the
 * per-element results with Operator. Under And, the terms are joined with And for each element,
 * and the first element giving False ends the walk with False. Under Or, they are joined with Or,
 * and the first True ends it with True. An Undefined element result is remembered but does not
 * stop the walk, an empty sequence returns OnEmpty, and any other operator throws.
 */
using System.Collections;
using Ixvivex.Core.Runtime.Expressions;
namespace Ixvivex.Core.Runtime.Internal.Expressions.Operators {
	/// <summary>
	///      Converts steady state expression <code> &lt;iterate> </code> sub elements
	/// </summary>
	internal sealed class IterateExpression : MultiArityWithOperatorExpression {
        /// <summary>
        /// Result for an empty sequence, Undefined unless set; it is returned as is, without
        /// evaluating any term.
        /// </summary>
        private EvaluationResult m_OnEmpty = EvaluationResult.Undefined;
		public IterateExpression() {
		}
		private IterateExpression(EvaluationResult onEmpty) {
			m_OnEmpty = onEmpty;
		}
		public EvaluationResult OnEmpty {
			get {
				return m_OnEmpty;
			} set {
				m_OnEmpty = value;
			}
		}
        protected override IEvaluationResult EvaluateCore(IEvaluationContext context)
        {
            IEvaluationResult result;
            switch (Operator) {
                case MultiArityOperator.And:
                    result = EvaluationResult.True;
                    break;
                case MultiArityOperator.Or:
                    result = EvaluationResult.False;
                    break;
                default:
                    throw new ExpressionEvaluationException(string
                    .Format("Cannot evaluate expression ('{0}' represents an unexpected operator).", Operator));
            }
			// One child context is reused for every element, with its DefaultVariable overwritten
			// on each pass, so the caller's context is left unchanged.
			EvaluationContext ctx = new EvaluationContext(context);
			IEnumerable variables = context.DefaultVariable as IEnumerable;
			// A null or non-enumerable default variable throws rather than giving False.
			if (variables == null) {
                throw new ExpressionEvaluationException(
				    "Cannot evaluate expression (object instance under inspection is not enumerable).");
			}
            bool isEmpty = true;
            foreach (object defaultVariable in variables) {
                isEmpty = false;
                ctx.DefaultVariable = defaultVariable;
                switch (Operator) {
                    case MultiArityOperator.And:
						IEvaluationResult andResult = EvaluateTermsWithAnd(ctx);
						// Example under And for three elements giving True, Undefined, True: the
						// result becomes Undefined and stays so, since only False can end the loop
						// early.
						if (andResult.Value == EvaluationResultValue.Undefined) {
							result = EvaluationResult.Undefined;
						} else if (andResult.Value == EvaluationResultValue.False) {
                            return EvaluationResult.False;
                        }
                        break;
                    case MultiArityOperator.Or:
						IEvaluationResult orResult = EvaluateTermsWithOr(ctx);
						if (orResult.Value == EvaluationResultValue.Undefined) {
							result = EvaluationResult.Undefined;
						} else if (orResult.Value == EvaluationResultValue.True) {
                            return EvaluationResult.True;
                        }
                        break;
                    default:
                        throw new ExpressionEvaluationException(string
                            .Format("Cannot evaluate expression ('{0}' represents an unexpected operator).').", Operator));
                }
            }
            if (isEmpty) {
                return OnEmpty;
            }
            return result;
		}
		protected override IExpression CreateInstance() {
			return new IterateExpression(m_OnEmpty);
		}
        public override void CollectExpressionInfo(ExpressionInformation info)
        {
            info.MarkDefaultVariableAccessed();
            base.CollectExpressionInfo(info);
        }
	}
}
