/*
 * Implements a transaction that keeps its own info, context and parent but hands commit and abort
 * to the transaction manager given at construction. Initialize starts it once; Dispose aborts it
 * while it is still started, so a using block without a commit ends in an abort.
 */
using System;
using System.Diagnostics;

namespace Ixvivex.Core.Runtime.UndoRedo
{
    /// <summary>
    /// A transaction started, committed and aborted through its <see cref="ITransactionManager"/>.
    /// </summary>
    [DebuggerDisplay("{TransactionInfo}")]
    public class Transaction : ITransaction
    {
        /// <summary>
        /// Receives the commit and abort calls; it is required, so the constructor rejects null.
        /// </summary>
        private readonly ITransactionManager m_TransactionManager;
        private readonly TransactionContext m_Context = new TransactionContext();
        private TransactionInfo m_TransactionInfo = new TransactionInfo(null, null);

        public Transaction(ITransactionManager transactionManager)
        {
            if (transactionManager == null)
                throw new ArgumentNullException("transactionManager");

            m_TransactionManager = transactionManager;
        }

        public TransactionInfo TransactionInfo
        {
            get { return m_TransactionInfo; }
        }

        public ITransactionContext Context
        {
            get { return m_Context; }
        }

        public ITransaction Parent { get; private set; }

        public bool IsRoot
        {
            get { return Parent == null; }
        }

        /// <summary>
        /// Reports empty unless a derived class overrides it.
        /// </summary>
        public virtual bool IsEmpty
        {
            get { return true; }
        }

        public virtual void Initialize(ITransaction parent, string description, object id)
        {
            // After the first call the state is Started, so a second Initialize fails this check
            // and throws.
            if (m_TransactionInfo.State != TransactionState.Created)
                throw new InvalidOperationException(string.Format("Transaction {0} has already been started.", this));

            Parent = parent;
            m_TransactionInfo = new TransactionInfo(id, description) {State = TransactionState.Started};
        }

        public virtual void Optimize()
        {
        }

        public void Commit()
        {
            m_TransactionManager.Commit(this);
        }

        public void Abort()
        {
            Abort(null);
        }

        public void Abort(Exception exception)
        {
            m_TransactionManager.Abort(this, exception);
        }

        public void Dispose()
        {
            // Aborts through the manager only while still Started; the state a commit or abort
            // leaves is up to the manager.
            if (m_TransactionInfo.State == TransactionState.Started)
                Abort();
        }

        public override string ToString()
        {
            return string.Format("Transaction {0}", m_TransactionInfo);
        }
    }
}
