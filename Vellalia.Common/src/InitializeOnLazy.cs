namespace Vellalia.Common
{
    /// <summary>
    /// InitializeOnLazy Enum
    /// </summary>
    public enum InitializeOnLazy
    {
        /// <summary>
        /// Always is zero, so it is also the default value.
        /// </summary>
        Always = 0,
        Never
    };

    /// <summary>
    /// Option Value Source Types Enum
    /// </summary>
    public enum OptionValueSourceTypes
    {
        /// <summary>
        /// Unspecified is zero and therefore the default value.
        /// </summary>
        Unspecified,
        Machine,
        User,
        Default
    };
}
