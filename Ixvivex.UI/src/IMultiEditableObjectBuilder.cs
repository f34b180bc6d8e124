using System;
using System.Collections.Generic;

namespace Ixvivex.UI
{
    /// <summary>
    /// Defines an interface for creating <see cref="IMultiEditableObject"/>s.
    /// </summary>
    public interface IMultiEditableObjectBuilder
    {
        /// <summary>
        /// Returns the type of the objects that are supported by this builder.
        /// </summary>
        Type SupportedType { get; }

        /// <summary>
        /// Creates an <see cref="IMultiEditableObject"/> with the specified selection.
        /// </summary>
        /// <param name="objects">The selection to initialize the <see cref="IMultiEditableObject"/> with.</param>
        /// <returns>An <see cref="IMultiEditableObject"/> that contains the specified selection.</returns>
        IMultiEditableObject CreateFor(IEnumerable<object> objects);
    }
}
