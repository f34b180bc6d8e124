/*
 * Builds an AndExpression from an "and" element. Any attribute is rejected. Every ApplyTerms call
 * adds its terms to the expression, and ToExpression requires at least one term, so an empty "and"
 * element fails conversion.
 */
using System;
using Ixvivex.Core.Runtime.Expressions;
using Ixvivex.Core.Runtime.Expressions.XmlLanguage;
using Ixvivex.Core.Runtime.Internal.Expressions.Operators;

namespace Ixvivex.Core.Runtime.Internal.Expressions.XmlLanguage
{
    [XmlExpression("and", typeof(AndConverter), "ixvivex.core.runtime.internal")]
    internal sealed class AndConverter : XmlElementConverter, IExpressionXmlElementConverter
    {
        private readonly AndExpression m_Expression = new AndExpression();

        public void ApplyAttribute(string name, string value)
        {
            throw CreateConversionExceptionDueToUnknownAttribute(name);
        }

        public IExpression ToExpression()
        {
            if (m_Expression.TermCount == 0)
            {
                throw CreateConversionExceptionDueToMissingTerms();
            }
            return m_Expression;
        }

        public void ApplyTerms(IExpression[] terms)
        {
            // A null array is rejected, but an empty array is accepted here; the missing terms are
            // then caught in ToExpression.
            if (terms == null) throw new ArgumentNullException("terms");
            m_Expression.AddTerms(terms);
        }
    }
}
