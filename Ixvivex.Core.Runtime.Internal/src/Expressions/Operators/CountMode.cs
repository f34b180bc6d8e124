/*
 * Seven count modes with fixed values 0 to 6; an unset CountMode reads as Any.
 */
namespace Ixvivex.Core.Runtime.Internal.Expressions.Operators
{
    public enum CountMode
    {
        Any = 0,
        Zero = 1,
        ZeroOrOne = 2,
        OneOrMore = 3,
        Fixed = 4,
        FixedOrMore = 5,
        FixedOrLess = 6,
    }
}
