/*
 * Obtains its variable value by asking the context to resolve Variable with the given Arguments.
 */
using Ixvivex.Core.Runtime.Expressions;
namespace Ixvivex.Core.Runtime.Internal.Expressions.Operators {
	/// <summary>
	/// Converts steady state expression <code> &lt;resolve> </code>elements.
	/// </summary>
	internal sealed class ResolveExpression : VariableChangingExpression	{
		private string m_Arguments;
		public ResolveExpression() {
		}
		private ResolveExpression(string arguments) : this() {
			m_Arguments = arguments;
		}
		public string Arguments {
			get {
				return m_Arguments;
			} set {
				m_Arguments = value;
			}
		}
        protected override bool TryGetVariableValue(IEvaluationContext context, out object value) {
            // Arguments may be null; it is passed on as is, together with the current context.
            return context.TryResolveVariable(new VariableResolveArguments(Variable, context, Arguments), out value);
        }
        /// <summary>
        /// Terms are collected into a separate info so that their reads of the default variable are
        /// recorded as a read of Variable instead; all other collected information is then merged
        /// into info.
        /// </summary>
        public override void CollectExpressionInfo(ExpressionInformation info) {
            ExpressionInformation vInfo = new ExpressionInformation();
            base.CollectExpressionInfo(vInfo);
            if(vInfo.WasDefaultVariableAccessed()) {
                info.AddVariableNameAccess(Variable);
            }
            info.MergeExceptDefaultVariable(vInfo);
        }
		protected override IExpression CreateInstance() {
			return new ResolveExpression(m_Arguments);
		}
	}
}
