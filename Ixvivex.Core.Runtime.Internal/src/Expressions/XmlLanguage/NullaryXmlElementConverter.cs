using System;
using Ixvivex.Core.Runtime.Expressions;
using Ixvivex.Core.Runtime.Expressions.XmlLanguage;

namespace Ixvivex.Core.Runtime.Internal.Expressions.XmlLanguage
{
    /// <summary>
    /// Base for converters of elements that take no child terms. Attributes are accepted only
    /// through an overridden TryApplyUnmatchedAttribute; by default every attribute is rejected as
    /// an invalid value. ToExpression applies no checks and returns whatever HandleToExpression
    /// gives.
    /// </summary>
    internal abstract class NullaryXmlElementConverter : XmlElementConverter, IExpressionXmlElementConverter
    {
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
            return false;
        }

        public IExpression ToExpression()
        {
            return HandleToExpression();
        }

        protected abstract IExpression HandleToExpression();

        public void ApplyTerms(IExpression[] terms)
        {
            if (terms == null) throw new ArgumentNullException("terms");
            // An empty array is accepted, a null array throws, and any term is rejected.
            if (terms.Length == 0) return;
            throw CreateConversionExceptionDueToAttemptToApplyTermsWhereNoTermsAreAllowed();
        }
    }
}
