namespace Ixvivex.DomainModel.Default.Commands
{
    /// <summary>
    /// Define the interface used to resolve a command parameter
    /// </summary>
    /// <typeparam name="T">The returning type of the parameter</typeparam>
    public interface ICommandParameterResolver<T>
    {
        /// <summary>
        /// Try to resolve the object.
        /// </summary>
        /// <remarks>
        /// There is three degree of resolution possible:
        /// - The object model itself
        /// - From the selection context
        /// - or the service container
        /// </remarks>
        /// <param name="obj">Object to resolve</param>
        /// <param name="parameter">Resolved parameter or default of T</param>
        /// <returns>True if resolved.</returns>
        bool TryResolveParameter(object obj, out T parameter);

        /// <summary>
        /// Can the obj be resolved?
        /// </summary>
        /// <remarks>
        /// Sanity check used for parameter domain restriction.
        /// </remarks>
        /// <param name="obj">object to resolve</param>
        /// <returns>True if resolution possible</returns>
        bool CanResolveParameter(object obj);

        /// <summary>
        /// Resolve the an object
        /// </summary>
        /// <param name="obj">The object to resolve</param>
        /// <returns>The resolved object of type T</returns>
        T ResolveParameter(object obj);
    }
}
