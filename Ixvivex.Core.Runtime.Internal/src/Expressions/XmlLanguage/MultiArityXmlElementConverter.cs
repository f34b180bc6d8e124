using System;
using Ixvivex.Core.Runtime.Expressions;
using Ixvivex.Core.Runtime.Expressions.XmlLanguage;
using Ixvivex.Core.Runtime.Internal.Expressions.Operators;

namespace Ixvivex.Core.Runtime.Internal.Expressions.XmlLanguage
{
    /// <summary>
    /// Template for element converters that collect any number of terms. ApplyAttribute passes each
    /// attribute through the overridable TryApplyUnmatchedAttribute chain. A name nothing claims is
    /// reported as an invalid attribute value, not as an unknown attribute, and an
    /// ArgumentException from a setter is wrapped the same way. ToExpression runs the subclass's
    /// ValidateExpression before returning.
    /// </summary>
    internal abstract class MultiArityXmlElementConverter : XmlElementConverter, IExpressionXmlElementConverter
    {
        protected abstract MultiArityExpression GetMultiArityExpression();

        protected abstract void ValidateExpression();

        public void ApplyAttribute(string name, string value)
        {
            try
            {
                if (!TryApplyUnmatchedAttribute(name, value))
                {
                    throw CreateConversionExceptionDueToInvalidAttributeValue(name, value);
                }
            }
            catch (ArgumentException e)
            {
                throw CreateConversionExceptionDueToInvalidAttributeValue(name, e);
            }
        }

        protected virtual bool TryApplyUnmatchedAttribute(string name, string value)
        {
            // By default no attribute is accepted; subclasses override this, call the base first
            // and return true for the names they handle.
            return false;
        }

        public IExpression ToExpression()
        {
            ValidateExpression();
            return GetMultiArityExpression();
        }

        public void ApplyTerms(IExpression[] terms)
        {
            // Each call adds its terms to the same expression, so repeated calls accumulate.
            if (terms == null) throw new ArgumentNullException("terms");
            GetMultiArityExpression().AddTerms(terms);
        }
    }
}
