/*
 * Converts an "instanceOf" element into an InstanceOfExpression. The "value" attribute is required
 * and is stored as a string; any other attribute, and any child term, is rejected.
 */
using System;
using Ixvivex.Core.Runtime.Expressions;
using Ixvivex.Core.Runtime.Expressions.XmlLanguage;
using Ixvivex.Core.Runtime.Internal.Expressions.Operators;

namespace Ixvivex.Core.Runtime.Internal.Expressions.XmlLanguage
{
    [XmlExpression("instanceOf", typeof(InstanceOfConverter), "ixvivex.core.runtime.internal")]
    internal sealed class InstanceOfConverter : XmlElementConverter, IExpressionXmlElementConverter
    {
        private readonly InstanceOfExpression m_Expression = new InstanceOfExpression();
        private bool m_ValueAttributeApplied;

        public void ApplyAttribute(string name, string value)
        {
            if (name == "value")
            {
                try
                {
                    // The flag is set only after the assignment succeeds. An ArgumentException
                    // from the setter is rethrown as an invalid-value conversion error.
                    m_Expression.Value = value;
                    m_ValueAttributeApplied = true;
                }
                catch (ArgumentException e)
                {
                    throw CreateConversionExceptionDueToInvalidAttributeValue(name, e);
                }
            }
            else
            {
                throw CreateConversionExceptionDueToUnknownAttribute(name);
            }
        }

        public IExpression ToExpression()
        {
            // Without a "value" attribute, conversion fails.
            if (!m_ValueAttributeApplied)
            {
                throw CreateConversionExceptionDueToMissingAttributeAssignment("value");
            }
            return m_Expression;
        }

        public void ApplyTerms(IExpression[] terms)
        {
            if (terms.Length == 0) return;
            throw CreateConversionExceptionDueToAttemptToApplyTermsWhereNoTermsAreAllowed();
        }
    }
}
