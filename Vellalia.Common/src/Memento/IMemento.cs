using System;

namespace Vellalia.Common.Memento
{
    /// <summary>
    /// Stores the state of an object and can create instances that are linked to it.
    /// </summary>
    public interface IMemento
    {
        /// <summary>
        /// Access to additional information about the memento.
        /// </summary>
        IMementoInformation Information { get; set; }

        /// <summary>
        /// The type whose state is saved; it may be null, as it is for NullMemento.
        /// </summary>
        Type SavedType { get; }

        /// <summary>
        /// Creates an instance relation to the memento (of type T).
        /// </summary>
        /// <typeparam name="T">The type of the instance to be created.</typeparam>
        /// <returns>The newly created instance.</returns>
        T CreateRelatedInstance<T>() where T : IMementoSupporter;

        /// <summary>
        /// Creates an instance linked to the memento.
        /// </summary>
        /// <param name="args">parameter to pass to the constructor</param>
        /// <returns>The newly created instance</returns>
        object CreateRelatedInstance(params object[] args);
    }
}
