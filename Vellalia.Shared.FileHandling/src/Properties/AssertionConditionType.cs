namespace Vellalia.Shared.FileHandling.Properties {
    /// <summary>
    /// Specifies the condition type for an assertion condition parameter.
    /// </summary>
    public enum AssertionConditionType {
        /// <summary>
        /// Values start at 0, so IS_TRUE is the default value.
        /// </summary>
        IS_TRUE = 0,
        IS_FALSE = 1,
        IS_NULL = 2,
        IS_NOT_NULL = 3
    }
}
