namespace Ixvivex.Persistence.Internal
{
    /// <summary>
    /// Collects persistables waiting to be written and returns them in write order.
    /// </summary>
    internal interface ISqlPersisterContainer
    {
        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>
        /// The count.
        /// </value>
        int Count { get; }

        /// <summary>
        /// Stores the specified persistable.
        /// </summary>
        /// <param name="persistable">The persistable.</param>
        void Enqueue(ISqlPersistable persistable);

        void Dequeue(ISqlPersistable persistable);
        /// <summary>
        /// Moves an already queued persistable into the created group.
        /// </summary>
        void MarkAsNew(ISqlPersistable persistable);

        void Clear();

        /// <summary>
        /// Gets the ordered persistables.
        /// </summary>
        /// <returns>The ordered persistables.</returns>
        IOrderedPersistables GetPersistables();
    }
}
