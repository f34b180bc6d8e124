using System;

namespace Ixvivex.Core.Runtime.UndoRedo
{
    /// <summary>
    /// A (possibly nested) transaction, committed or aborted as a whole. Disposing a transaction that is still
    /// started aborts it.
    /// </summary>
    public interface ITransaction : IDisposable
    {
        TransactionInfo TransactionInfo { get; }

        ITransactionContext Context { get; }

        /// <summary>
        /// Gets the enclosing transaction, or <c>null</c> for a root transaction.
        /// </summary>
        ITransaction Parent { get; }

        bool IsRoot { get; }

        bool IsEmpty { get; }

        /// <summary>
        /// Sets the parent, description and id; called by the transaction manager when the transaction starts.
        /// </summary>
        void Initialize(ITransaction parent, string description, object id);

        /// <summary>
        /// Removes what is not needed any more, before a root transaction is stored.
        /// </summary>
        void Optimize();

        void Commit();

        void Abort();

        void Abort(Exception exception);
    }
}
