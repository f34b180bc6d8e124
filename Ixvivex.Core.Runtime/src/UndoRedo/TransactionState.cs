namespace Ixvivex.Core.Runtime.UndoRedo
{
    /// <summary>
    /// The state of an <see cref="ITransaction"/>.
    /// </summary>
    public enum TransactionState
    {
        Created,
        Started,
        /// <summary>
        /// Same as <see cref="Started"/>.
        /// </summary>
        Running = Started,
        /// <summary>
        /// Same as <see cref="Started"/>.
        /// </summary>
        Active = Started,
        Committed,
        Aborted
    }
}
