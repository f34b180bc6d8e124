/*
 * Adds an "operator" attribute to multi-arity converters; it accepts exactly "and" or "or" and
 * sets the operator on the expression the subclass supplies.
 */
using Ixvivex.Core.Runtime.Internal.Expressions.Operators;

namespace Ixvivex.Core.Runtime.Internal.Expressions.XmlLanguage
{
    internal abstract class MultiArityWithOperatorXmlElementConverter : MultiArityXmlElementConverter
    {
        protected abstract MultiArityWithOperatorExpression GetMultiArityWithOperatorExpression();

        protected override bool TryApplyUnmatchedAttribute(string name, string value)
        {
            // The base class is tried first. A return of false for an unknown name lets
            // ApplyAttribute raise the error, and subclasses chain their own names after this one.
            if (base.TryApplyUnmatchedAttribute(name, value)) return true;

            if (name == "operator")
            {
                switch (value)
                {
                    case "and":
                        GetMultiArityWithOperatorExpression().Operator = MultiArityOperator.And;
                        break;
                    case "or":
                        GetMultiArityWithOperatorExpression().Operator = MultiArityOperator.Or;
                        break;
                    default:
                        throw CreateConversionExceptionDueToInvalidAttributeValue(name, value);
                }
                return true;
            }

            return false;
        }
    }
}
