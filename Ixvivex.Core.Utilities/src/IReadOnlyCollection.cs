namespace Ixvivex.Core.Utilities
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Defines a generic read-only collection.
    /// </summary>
    /// <typeparam name="T">The type of elements in the collection.</typeparam>
    public interface IReadOnlyCollection<T> : ICollection, IEnumerable<T>
    {
        /// <summary>
        /// Gets the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to retrieve.</param>
        /// <returns>
        /// The element at the specified index.
        /// </returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// When <paramref name="index"/> is negative or greater than or equal to <see cref="ICollection.Count"/>.
        /// </exception>
        T this[int index] { get; }

        /// <summary>
        /// Determines whether a specified element is contained in the collection.
        /// </summary>
        /// <param name="element">The element to locate.</param>
        /// <returns>
        /// <c>True</c> when the specified element is contained in the collection, otherwise <c>False</c>.
        /// </returns>
        bool Contains(T element);
    }
}
