/*
 * Compares a named entry of the system information source with the expected value. TryGetValue
 * supplies whether the entry exists and its value, and ComparePropertyAndValue decides the result;
 * the evaluation context is not read.
 */
using System;
using Ixvivex.Core.Runtime.Expressions;
namespace Ixvivex.Core.Runtime.Internal.Expressions.Operators {
	internal sealed class SystemTestExpression : ValueComparingExpression {
		private readonly ISystemInformation m_SystemInformation;
		public SystemTestExpression(ISystemInformation systemInformation) {
			if (systemInformation == null) {
				throw new ArgumentNullException("systemInformation",
				"Cannot instantiate system test converter (system information must be assigned).");
			}
			m_SystemInformation = systemInformation;
		}
        public override void CollectExpressionInfo(ExpressionInformation info)
        {
            base.CollectExpressionInfo(info);
            // Records the read of system information on top of whatever the base class collects.
            info.MarkSystemInformationAccessed();
        }
        protected override IEvaluationResult EvaluateCore(IEvaluationContext context)
        {
            object prop;
            bool propertyExists = m_SystemInformation.TryGetValue(Name, out prop);
            return ComparePropertyAndValue(propertyExists, prop);
        }
        protected override IExpression CreateInstance() {
			// The clone shares the same system information source.
			return new SystemTestExpression(m_SystemInformation);
		}
	}
}
