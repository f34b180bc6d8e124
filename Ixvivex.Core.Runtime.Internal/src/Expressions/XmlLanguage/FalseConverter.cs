/*
 * Turns a "false" element into one FalseExpression. Because it does not override
 * TryApplyUnmatchedAttribute, every attribute is rejected, and any child term is rejected by the
 * base class.
 */
using Ixvivex.Core.Runtime.Expressions;
using Ixvivex.Core.Runtime.Expressions.XmlLanguage;
using Ixvivex.Core.Runtime.Internal.Expressions.Operators;

namespace Ixvivex.Core.Runtime.Internal.Expressions.XmlLanguage
{
    [XmlExpression("false", typeof(FalseConverter), "ixvivex.core.runtime.internal")]
    internal sealed class FalseConverter : NullaryXmlElementConverter
    {
        private readonly FalseExpression m_Expression = new FalseExpression();

        protected override IExpression HandleToExpression()
        {
            return m_Expression;
        }
    }
}
