/*
 * Nests transactions as a chain of parents. Each new transaction is initialized with the currently
 * active one as its parent and then becomes active. Committing or aborting the active transaction
 * makes its parent active again. Ids come from a counter whose first value is 1. Events report
 * each commit and both stages of an abort.
 */
using System;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Core.Runtime.UndoRedo
{
    /// <summary>
    /// Nests transactions: a transaction created while another is started becomes its child, and only the
    /// active (innermost) transaction may be committed or aborted.
    /// </summary>
    [Component(typeof(ITransactionManager), typeof(TransactionManager),
        "ixvivex.core.runtime.transactionManager", "ixvivex.core.runtime")]
    public class TransactionManager : ITransactionManager
    {
        /// <summary>
        /// This is the innermost open transaction, or null when none is open. The rest of the
        /// nesting is reached through its Parent chain.
        /// </summary>
        private ITransaction m_ActiveTransaction;
        private int m_LastTransactionId;

        public ITransaction ActiveTransaction
        {
            get { return m_ActiveTransaction; }
        }

        public T CreateTransaction<T>(Func<T> createTransaction, string description) where T : ITransaction
        {
            if (createTransaction == null)
                throw new ArgumentNullException("createTransaction");

            var transaction = createTransaction();
            // Because of the pre-increment, ids run 1, 2, 3 and so on. Reset does not clear the
            // counter, so ids are not reused after a reset.
            transaction.Initialize(m_ActiveTransaction, description, ++m_LastTransactionId);
            // The new transaction is active when it is returned, so it must be committed or
            // aborted before any transaction that encloses it.
            m_ActiveTransaction = transaction;
            return transaction;
        }

        public void Commit(ITransaction transaction)
        {
            CheckActive(transaction);

            transaction.TransactionInfo.State = TransactionState.Committed;
            // Parent is the transaction that was active when this one was created.
            m_ActiveTransaction = transaction.Parent;
            // This is raised after the state and the active transaction change, so handlers
            // already see the parent as active.
            TransactionFinished.InvokeSafe(this, new TransactionEventArgs(transaction));
        }

        public void Abort(ITransaction transaction, Exception exception)
        {
            CheckActive(transaction);

            // The actions are undone while the transaction is still started; the state changes afterwards.
            TransactionAborting.InvokeSafe(this, new TransactionEventArgs(transaction));
            transaction.TransactionInfo.State = TransactionState.Aborted;
            m_ActiveTransaction = transaction.Parent;
            TransactionAborted.InvokeSafe(this, new TransactionEventArgs(transaction));
        }

        public void Reset()
        {
            // Drops the whole chain without changing any transaction's state and without raising
            // events.
            m_ActiveTransaction = null;
        }

        private void CheckActive(ITransaction transaction)
        {
            if (transaction == null)
                throw new ArgumentNullException("transaction");

            // The comparison is by reference, so only the current innermost instance passes.
            // Committing an outer transaction while an inner one is open throws.
            if (!ReferenceEquals(transaction, m_ActiveTransaction))
                throw new InvalidOperationException(string.Format("Transaction {0} is not the active transaction ({1}).",
                                                                  transaction, m_ActiveTransaction));
        }

        public event EventHandler<TransactionEventArgs> TransactionFinished;

        public event EventHandler<TransactionEventArgs> TransactionAborting;

        public event EventHandler<TransactionEventArgs> TransactionAborted;
    }
}
