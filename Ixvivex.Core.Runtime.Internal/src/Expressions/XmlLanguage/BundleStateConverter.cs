/*
 * Converts a "bundleState" element into a BundleStateExpression. Both the "value" and "id"
 * attributes are required, any other attribute is rejected, and any child term is rejected.
 */
using System;
using Ixvivex.Core.Runtime.Expressions;
using Ixvivex.Core.Runtime.Expressions.XmlLanguage;
using Ixvivex.Core.Runtime.Internal.Expressions.Operators;

namespace Ixvivex.Core.Runtime.Internal.Expressions.XmlLanguage
{
    [XmlExpression("bundleState", typeof(BundleStateConverter), "ixvivex.core.runtime.internal")]
    internal sealed class BundleStateConverter : XmlElementConverter, IExpressionXmlElementConverter
    {
        private readonly BundleStateExpression m_Expression  = new BundleStateExpression();
        private bool m_ValueAttributeApplied;
        private bool m_IdAttributeApplied;

        public void ApplyAttribute(string name, string value)
        {
            switch (name)
            {
                case "value":
                    try
                    {
                        m_Expression.Value = ParseBundleState(value);
                        m_ValueAttributeApplied = true;
                    }
                    catch (ArgumentException e)
                    {
                        // An ArgumentException raised while setting the value becomes an
                        // invalid-value conversion error, and the flag stays unset.
                        throw CreateConversionExceptionDueToInvalidAttributeValue(name, e);
                    }
                    break;
                case "id":
                    m_Expression.BundleId = value;
                    m_IdAttributeApplied = true;
                    break;
                default:
                    throw CreateConversionExceptionDueToUnknownAttribute(name);
            }
        }

        /// <summary>
        /// Accepts either a lowercase state name or the enum's own name, such as "installed" or
        /// "Installed". Any other string, including "deployed", an unknown word or an empty string,
        /// maps to Deployed rather than failing.
        /// </summary>
        private BundleState ParseBundleState(string bundleStateValue)
        {
            BundleState bundleState;
            if (bundleStateValue == "installed" || bundleStateValue == BundleState.Installed.ToString())
            {
                bundleState = BundleState.Installed;
            }
            else if (bundleStateValue == "activated" || bundleStateValue == BundleState.Activated.ToString())
            {
                bundleState = BundleState.Activated;
            }
            else
            {
                bundleState = BundleState.Deployed;
            }
            return bundleState;
        }

        public IExpression ToExpression()
        {
            // Value is checked before id, so when both are missing the error names "value".
            if (!m_ValueAttributeApplied)
            {
                throw CreateConversionExceptionDueToMissingAttributeAssignment("value");
            }
            if (!m_IdAttributeApplied)
            {
                throw CreateConversionExceptionDueToMissingAttributeAssignment("id");
            }
            return m_Expression;
        }

        public void ApplyTerms(IExpression[] terms)
        {
            // An empty term array is accepted; any term is rejected.
            if (terms.Length == 0) return;
            throw CreateConversionExceptionDueToAttemptToApplyTermsWhereNoTermsAreAllowed();
        }
    }
}
