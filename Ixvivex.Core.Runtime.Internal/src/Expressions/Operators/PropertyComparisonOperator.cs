/*
 * Property comparison kinds; Undefined is 0, so an unset value reads as Undefined.
 */
namespace Ixvivex.Core.Runtime.Internal.Expressions.Operators
{
    public enum PropertyComparisonOperator
    {
        Undefined = 0,
        Exists = 1,
        AreEqual = 2
    }
}
