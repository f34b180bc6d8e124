/*
 * Two combining operators, And and Or; an unset value reads as And.
 */
namespace Ixvivex.Core.Runtime.Internal.Expressions.Operators
{
    public enum MultiArityOperator
    {
        And = 0,
        Or = 1
    }
}
