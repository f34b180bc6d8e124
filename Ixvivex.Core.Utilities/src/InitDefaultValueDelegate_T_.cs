namespace Ixvivex.Core.Utilities
{
    /// <summary>
    /// Represents a method that initializes default values.
    /// </summary>
    /// <typeparam name="T">The initializable type.</typeparam>
    /// <returns>The default initialized value.</returns>
    public delegate T InitDefaultValueDelegate<T>();
}
