namespace Ixvivex.Core.Utilities
{
    /// <summary>
    /// Defines different types of assertion conditions with respect to reference types.
    /// </summary>
    public enum AssertionConditionType
    {
        /// <summary>
        /// The condition is true.
        /// </summary>
        IsTrue,

        /// <summary>
        /// The condition is false.
        /// </summary>
        IsFalse,

        /// <summary>
        /// The object is null.
        /// </summary>
        IsNull,

        /// <summary>
        /// The object is not null.
        /// </summary>
        IsNotNull
    }
}
