namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// Information about the system the platform runs on, readable by name (e.g. in <c>systemTest</c> expressions).
    /// </summary>
    public interface ISystemInformation : IEnvironment
    {
        /// <summary>
        /// Gets the value of an information by its (property) name.
        /// </summary>
        bool TryGetValue(string name, out object value);
    }
}
