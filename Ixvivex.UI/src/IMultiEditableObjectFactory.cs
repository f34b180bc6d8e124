using System.Collections.Generic;

namespace Ixvivex.UI
{
    /// <summary>
    /// Defines an interface for a factory that is able to create <see cref="IMultiEditableObject"/>s.
    /// The factory abstracts from the builder actually used which itself is obtained from
    /// an extensionpoint.
    /// </summary>
    public interface IMultiEditableObjectFactory
    {
        /// <summary>
        /// Creates an <see cref="IMultiEditableObject"/> for the specified object.
        /// </summary>
        /// <remarks>
        /// In case no builder is available for the specified object one can check
        /// up front by calling <see cref="CanCreateFor"/>.
        /// 
        /// This is necessary, because no exception will be thrown when no builder can
        /// be found.
        /// </remarks>
        /// <param name="o">The object an <see cref="IMultiEditableObject"/> should be created for.</param>
        /// <returns>An <see cref="IMultiEditableObject"/>. This value is null if no suitable builder for the object can be found.</returns>
        IMultiEditableObject CreateFor(object o);

        /// <summary>
        /// Creates an <see cref="IMultiEditableObject"/> for the specified objects.
        /// </summary>
        /// <remarks>
        /// Each object in the specified enumeration will be added to it.
        /// 
        /// In case no builder is available for one of the specified objects one can check
        /// up front by calling <see cref="CanCreateFor"/>.
        /// 
        /// This is necessary, because no exception will be thrown when no builder can
        /// be found.
        /// </remarks>
        /// <param name="objects">An enumeration of objects.</param>
        /// <returns>An enumeration of <see cref="IMultiEditableObject"/>s.</returns>
        IEnumerable<IMultiEditableObject> CreateFor(IEnumerable<object> objects);

        /// <summary>
        /// Determines wheter an <see cref="IMultiEditableObject"/> can be created for
        /// the specified object.
        /// </summary>
        /// <param name="o">The reference object to check.</param>
        /// <returns>true if an <see cref="IMultiEditableObject"/> can be created, otherwise false.</returns>
        bool CanCreateFor(object o);
    }
}
