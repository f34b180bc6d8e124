/*
 * Forwards to a named definition by delegating evaluation and info collection to the expression
 * held in Expression, which must be assigned before either is used. DefinitionId is only stored
 * and copied.
 */
using System;
using Ixvivex.Core.Runtime.Expressions;
namespace Ixvivex.Core.Runtime.Internal.Expressions.Operators {
	/// <summary>
	/// 	Converts steady state expression <code> &lt;reference> </code>sub elements.
	/// </summary>
	internal sealed class ReferenceExpression : Expression {
		private string m_DefinitionId;
		private ReferenceExpression(string definitionId, IExpression referencedExpression) {
            Expression = referencedExpression;
			m_DefinitionId = definitionId;
		}
		public ReferenceExpression() {
		}
		public string DefinitionId {
			get {
				return m_DefinitionId;
			}
			set {
				if (value == null) {
					throw new ArgumentNullException("value");
				}
				if (string.Empty == value) {
					throw new ArgumentException("value");
				}
				m_DefinitionId = value;
			}
		}
        public IExpression Expression{ get; set; }
        public override void CollectExpressionInfo(ExpressionInformation info)
        {
            Expression.CollectExpressionInfo(info);
        }
        protected override IEvaluationResult EvaluateCore(IEvaluationContext context)
        {
            return Expression.Evaluate(context);
        }
        protected override IExpression CreateInstance() {
			// The referenced expression is cloned too, so a copy does not share its target with
			// the original; Expression must be non-null here as well.
			return new ReferenceExpression(m_DefinitionId, Expression.Clone());
		}
	}
}
