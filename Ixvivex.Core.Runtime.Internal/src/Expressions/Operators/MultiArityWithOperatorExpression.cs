/*
 * Adds an Operator choice to the multi-term base so derived classes can pick how terms are
 * combined; CloneProperties copies it after the base has copied the terms.
 */
using Ixvivex.Core.Runtime.Expressions;
namespace Ixvivex.Core.Runtime.Internal.Expressions.Operators
{
	internal abstract class MultiArityWithOperatorExpression : MultiArityExpression	{
		private MultiArityOperator m_Operator;
		public MultiArityOperator Operator {
			get {
				return m_Operator;
			} set {
				m_Operator = value;
			}
		}
		protected override void CloneProperties(IExpression clone) {
			base.CloneProperties(clone);
			((MultiArityWithOperatorExpression)clone).m_Operator = m_Operator;
		}
	}
}
