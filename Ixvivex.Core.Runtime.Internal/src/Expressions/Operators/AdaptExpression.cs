/*
 * Narrows evaluation to an adapted view of the default variable. When the variable's runtime type
 * is exactly Type it is used as is; otherwise the adapter registry is asked to convert it. The
 * terms are then joined with And and evaluated against a child context that holds the result. A
 * null variable or a failed adaptation yields False without evaluating any term.
 */
using System;
using Ixvivex.Core.Runtime.Expressions;
namespace Ixvivex.Core.Runtime.Internal.Expressions.Operators {
	internal sealed class AdaptExpression : MultiArityExpression {
		private Type m_Type;
        private readonly IAdapterRegistry m_AdapterRegistry;
		public AdaptExpression(IAdapterRegistry adapterRegistry) {
            m_AdapterRegistry = adapterRegistry;
		}
		private AdaptExpression(IAdapterRegistry adapterRegistry, Type type) : this(adapterRegistry) {
			m_Type = type;
		}
		public Type Type {
			get {
                return m_Type;
			} set {
                if (value == null) {
                    throw new ArgumentNullException("value");
                }
				m_Type = value;
			}
		}
        protected override IEvaluationResult EvaluateCore(IEvaluationContext context)
        {
            object defaultVariable = context.DefaultVariable;
            if (defaultVariable == null) {
                return EvaluationResult.False;
            }
            object result;
            bool adapted = false;
            // Only an exact runtime type match skips the registry; a subclass of Type still goes
            // through TryAdapt.
            if (defaultVariable.GetType() == Type) {
                result = defaultVariable;
                adapted = true;
            } else {
                adapted = m_AdapterRegistry.TryAdapt(Type, defaultVariable, out result);
            }
            if (!adapted) {
                return EvaluationResult.False;
            }
            // DefaultVariable is set on a new context rather than on the caller's, so the caller's
            // value stays in place for the expressions evaluated after this one.
            return EvaluateTermsWithAnd(new EvaluationContext(context) { DefaultVariable = result });
        }
		protected override IExpression CreateInstance() {
            return new AdaptExpression(m_AdapterRegistry, m_Type);
		}
        public override void CollectExpressionInfo(ExpressionInformation info)
        {
            info.MarkDefaultVariableAccessed();
            base.CollectExpressionInfo(info);
        }
	}
}
