/*
 * Tests whether the bundle held in the default variable is in a given state, optionally limited to
 * one bundle id. BundleId must be a non-empty string before evaluation, the wildcard "*" matches
 * every bundle, and a null default variable gives False.
 */
using System;
using Ixvivex.Core.Runtime.Expressions;
namespace Ixvivex.Core.Runtime.Internal.Expressions.Operators {
    internal sealed class BundleStateExpression : Expression {
        private string m_BundleId;
        public BundleStateExpression() {
        }
        private BundleStateExpression(string bundleId, BundleState value) {
            m_BundleId = bundleId;
            Value = value;
        }
        public BundleState Value { get; set; }
        public string BundleId {
            get {
                return m_BundleId;
            }
            set {
                if (value == null) {
                    throw new ArgumentNullException("value");
                }
                if (string.Empty == value) {
                    throw new ArgumentException("value");
                }
                m_BundleId = value;
            }
        }
        protected override IEvaluationResult EvaluateCore(IEvaluationContext context) {
            if (string.IsNullOrEmpty(m_BundleId)) {
                throw new InvalidOperationException(
                "Cannot evaluate expression (Bundle id is null or empty).");
            }
            // The cast expects the default variable to be an IBundle; any other non-null object
            // makes it throw InvalidCastException.
            IBundle bundle = (IBundle)context.DefaultVariable;
            if (bundle == null) {
                return EvaluationResult.False;
            }
            // Ids are compared with ordinal, case-sensitive string equality; for BundleId "*" only
            // the state decides the result.
            if (BundleId == "*" || BundleId == bundle.Id) {
                if (Value != bundle.State) {
                    return EvaluationResult.False;
                }
                return EvaluationResult.True;
            }
            return EvaluationResult.False;
        }
        /// <summary>
        /// Only the default variable is read, so nothing else is recorded and the base is not
        /// called.
        /// </summary>
        public override void CollectExpressionInfo(ExpressionInformation info) {
            info.MarkDefaultVariableAccessed();
        }
        protected override IExpression CreateInstance() {
            return new BundleStateExpression(m_BundleId, Value);
        }
    }
}
