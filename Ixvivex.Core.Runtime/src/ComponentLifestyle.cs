namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// Provides lifestyles in which a component may be configured.
    /// </summary>
    public enum ComponentLifestyle
    {
        /// <summary>
        /// Undefined lifestyle.
        /// </summary>
        Undefined,
        /// <summary>
        /// Singleton lifestyle.
        /// </summary>
        Singleton,
        /// <summary>
        /// Transient lifestyle.
        /// </summary>
        Transient,
        /// <summary>
        /// DepdencyInjectionOnly lifestyle.
        /// </summary>
        DependencyInjectionOnly
    }
}
