using Ixvivex.Core.Runtime;

namespace Ixvivex.UI.WinForms.Utilities.DataBinding
{
    /// <summary>
    /// Represents the AND or OR part to apply a filter expression to a collection.
    /// </summary>
    public enum Catenation
    {
        /// <summary>
        /// And
        /// </summary>
        And, // 0
        /// <summary>
        /// Or
        /// </summary>
        Or // 1
    }

    /// <summary>
    /// Represents the operator performed in a filter expression to be applied to a collection.
    /// </summary>
    public enum Operator
    {
        /// <summary>
        /// Equal
        /// </summary>
        Equal, // 0
        /// <summary>
        /// Unequal
        /// </summary>
        Unequal, // 1
        /// <summary>
        /// Smaller
        /// </summary>
        Smaller, // 2
        /// <summary>
        /// SmallerOrEqual
        /// </summary>
        SmallerOrEqual, // 3
        /// <summary>
        /// Greater
        /// </summary>
        Greater, // 4
        /// <summary>
        /// GreaterOrEqual
        /// </summary>
        GreaterOrEqual // 5
    }
}
