namespace Ixvivex.Persistence.Internal
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Pending saves grouped by type in the order they must be written; a persistable may appear in
    /// more than one view.
    /// </summary>
    public interface IOrderedPersistables
    {
        /// <summary>
        /// Gets the created and deleted persistabled by type.
        /// </summary>
        /// <value>
        /// The created and deleted persistabled by type.
        /// </value>
        IDictionary<Type, HashSet<ISqlPersistable>> CreatedAndDeletedPersistabledByType { get; }

        /// <summary>
        /// Gets the updated and deleted persistabled by type.
        /// </summary>
        /// <value>
        /// The updated and deleted persistabled by type.
        /// </value>
        IDictionary<Type, HashSet<ISqlPersistable>> UpdatedAndDeletedPersistabledByType { get; }

        /// <summary>
        /// Gets the created persistabled by type.
        /// </summary>
        /// <value>
        /// The created persistabled by type.
        /// </value>
        IDictionary<Type, HashSet<ISqlPersistable>> CreatedPersistabledByType { get; }

        /// <summary>
        /// Gets the updated persistabled by type.
        /// </summary>
        /// <value>
        /// The updated persistabled by type.
        /// </value>
        IDictionary<Type, HashSet<ISqlPersistable>> UpdatedPersistabledByType { get; }

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>
        /// The count.
        /// </value>
        int Count { get; }
    }
}
