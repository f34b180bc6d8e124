/*
 * Converts a "not" element into a NotExpression. Any attribute is rejected. Exactly one term is
 * required, and ToExpression fails if no term was ever applied.
 */
using System;
using Ixvivex.Core.Runtime.Expressions;
using Ixvivex.Core.Runtime.Expressions.XmlLanguage;
using Ixvivex.Core.Runtime.Internal.Expressions.Operators;

namespace Ixvivex.Core.Runtime.Internal.Expressions.XmlLanguage
{
    [XmlExpression("not", typeof(NotConverter), "ixvivex.core.runtime.internal")]
    internal sealed class NotConverter : XmlElementConverter, IExpressionXmlElementConverter
    {
        private readonly NotExpression m_Expression = new NotExpression();

        public void ApplyAttribute(string name, string value)
        {
            throw CreateConversionExceptionDueToUnknownAttribute(name);
        }

        public IExpression ToExpression()
        {
            if (m_Expression.Term == null)
            {
                throw CreateConversionExceptionDueToMissingTerm();
            }
            return m_Expression;
        }

        public void ApplyTerms(IExpression[] terms)
        {
            if (terms == null) throw new ArgumentNullException("terms");
            // An empty array is rejected as well. A second call with one term replaces the term
            // stored earlier.
            if (terms.Length != 1)
            {
                throw CreateConversionExceptionDueToAttemptToApplyTermsWhereOnySingleTermIsAllowed();
            }
            m_Expression.Term = terms[0];
        }
    }
}
