namespace Vellalia.Common
{
    /// <summary>
    /// Interface IWrapper
    /// </summary>
    public interface IWrapper
    {
        /// <summary>
        /// Holds a single wrapped value of any type.
        /// </summary>
        object Value { get; set; }
    }
}
