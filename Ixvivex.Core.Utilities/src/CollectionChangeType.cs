namespace Ixvivex.Core.Utilities
{
    /// <summary>
    /// Defines different types of collection changes.
    /// </summary>
    public enum CollectionChangeType
    {
        /// <summary>
        /// Indicates that an item has been added to the collection.
        /// </summary>
        Add,

        /// <summary>
        /// Indicates that an item has been removed from the collection.
        /// </summary>
        Remove,

        /// <summary>
        /// Indicates that the entire collection has been cleared.
        /// </summary>
        Clear,

        /// <summary>
        /// Indicates that the value of the collection has changed.
        /// </summary>
        Set,

        /// <summary>
        /// Indicates that no change type has been given.
        /// </summary>
        None
    }
}
