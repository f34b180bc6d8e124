using System;

namespace Ixvivex.Core.Runtime.UndoRedo
{
    /// <summary>
    /// Keeps track of the active (innermost) transaction and tells when transactions finish or abort.
    /// </summary>
    public interface ITransactionManager
    {
        /// <summary>
        /// Gets the innermost started transaction, or <c>null</c>.
        /// </summary>
        ITransaction ActiveTransaction { get; }

        /// <summary>
        /// Creates a transaction and starts it, nested into the active transaction (if any).
        /// </summary>
        T CreateTransaction<T>(Func<T> createTransaction, string description) where T : ITransaction;

        /// <summary>
        /// Commits the active transaction.
        /// </summary>
        void Commit(ITransaction transaction);

        /// <summary>
        /// Aborts the active transaction.
        /// </summary>
        void Abort(ITransaction transaction, Exception exception);

        /// <summary>
        /// Forgets all started transactions.
        /// </summary>
        void Reset();

        event EventHandler<TransactionEventArgs> TransactionFinished;

        event EventHandler<TransactionEventArgs> TransactionAborting;

        event EventHandler<TransactionEventArgs> TransactionAborted;
    }
}
