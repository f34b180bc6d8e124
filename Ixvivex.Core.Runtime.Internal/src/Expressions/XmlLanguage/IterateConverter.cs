/*
 * Converts an "iterate" element into an IterateExpression. Term collection and the "operator"
 * attribute come from the base classes. This class adds an "onEmpty" attribute and requires at
 * least one term. Both accessor overrides return the same instance, so the operator, the terms and
 * onEmpty all land on one expression.
 */
using Ixvivex.Core.Runtime.Expressions;
using Ixvivex.Core.Runtime.Expressions.XmlLanguage;
using Ixvivex.Core.Runtime.Internal.Expressions.Operators;

namespace Ixvivex.Core.Runtime.Internal.Expressions.XmlLanguage
{
    [XmlExpression("iterate", typeof(IterateConverter), "ixvivex.core.runtime.internal")]
    internal sealed class IterateConverter : MultiArityWithOperatorXmlElementConverter
    {
        private readonly IterateExpression m_Expression = new IterateExpression();

        protected override MultiArityExpression GetMultiArityExpression()
        {
            return m_Expression;
        }

        protected override MultiArityWithOperatorExpression GetMultiArityWithOperatorExpression()
        {
            return m_Expression;
        }

        protected override bool TryApplyUnmatchedAttribute(string name, string value)
        {
            // The base chain is tried first, so "operator" is handled there; this method returns
            // false for any other name, which ApplyAttribute reports as an invalid value.
            if (base.TryApplyUnmatchedAttribute(name, value)) return true;

            if (name == "onEmpty")
            {
                // Only the exact lowercase strings are accepted, so "True" is rejected.
                switch (value)
                {
                    case "true":
                        m_Expression.OnEmpty = EvaluationResult.True;
                        break;
                    case "false":
                        m_Expression.OnEmpty = EvaluationResult.False;
                        break;
                    default:
                        throw CreateConversionExceptionDueToInvalidAttributeValue(name, value);
                }
                return true;
            }

            return false;
        }

        protected override void ValidateExpression()
        {
            if (m_Expression.TermCount == 0)
            {
                throw CreateConversionExceptionDueToMissingTerms();
            }
        }
    }
}
