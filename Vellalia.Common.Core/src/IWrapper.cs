namespace Vellalia.Common.Core
{
    /// <summary>
    /// Generic interface for classes that wrap a value.
    /// </summary>
    public interface IWrapper
    {
        /// <summary>
        /// Wrapped value, untyped.
        /// </summary>
        object Value { get; set; }
    }

}
