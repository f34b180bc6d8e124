/*
 * Converts an "adapt" XML element into an AdaptExpression backed by the adapter registry. Only a
 * "type" attribute is accepted, and its value is resolved to a Type through the object builder.
 * Child terms are passed straight to the expression. ToExpression fails unless a type was
 * resolved.
 */
using System;
using Ixvivex.Core.Runtime.Expressions;
using Ixvivex.Core.Runtime.Expressions.XmlLanguage;
using Ixvivex.Core.Runtime.Internal.Expressions.Operators;

namespace Ixvivex.Core.Runtime.Internal.Expressions.XmlLanguage
{
    [XmlExpression("adapt", typeof(AdaptConverter), "ixvivex.core.runtime.internal")]
    internal sealed class AdaptConverter : XmlElementConverter, IExpressionXmlElementConverter
    {
        private readonly IObjectBuilderService m_ObjectBuilderService;
        private readonly IAdapterRegistry m_AdapterRegistry;
        /// <summary>
        /// One expression per converter instance, filled by ApplyAttribute and ApplyTerms and
        /// returned by ToExpression.
        /// </summary>
        private readonly AdaptExpression m_Expression;
        private bool m_TypeAttributeApplied;

        public AdaptConverter(IObjectBuilderService objectBuilderService, IAdapterRegistry adapterRegistry)
        {
            m_ObjectBuilderService = objectBuilderService;
            m_AdapterRegistry = adapterRegistry;
            m_Expression = new AdaptExpression(m_AdapterRegistry);
        }

        public void ApplyAttribute(string name, string value)
        {
            if (name != "type")
            {
                throw CreateConversionExceptionDueToUnknownAttribute(name);
            }
            try
            {
                Type type;
                // A type name that cannot be resolved raises no error here and leaves the flag
                // unset, so ToExpression later reports the "type" attribute as missing. An
                // ArgumentException from resolving the type or setting it is rethrown as an
                // invalid-value conversion error.
                if (m_ObjectBuilderService.TryResolveType(value, out type))
                {
                    m_Expression.Type = type;
                    m_TypeAttributeApplied = true;
                }
            }
            catch (ArgumentException ae)
            {
                throw CreateConversionExceptionDueToInvalidAttributeValue(name, ae);
            }
        }

        public IExpression ToExpression()
        {
            if (!m_TypeAttributeApplied)
            {
                throw CreateConversionExceptionDueToMissingAttributeAssignment("type");
            }
            return m_Expression;
        }

        public void ApplyTerms(IExpression[] terms)
        {
            // Terms are forwarded without any check on their number.
            m_Expression.AddTerms(terms);
        }
    }
}
