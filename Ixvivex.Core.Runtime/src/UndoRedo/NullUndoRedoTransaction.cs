using System;

namespace Ixvivex.Core.Runtime.UndoRedo
{
    /// <summary>
    /// The transaction handed out while undo/redo is disabled or suspended: it records nothing, and committing
    /// or aborting it does nothing.
    /// </summary>
    public sealed class NullUndoRedoTransaction : IUndoRedoTransaction
    {
        private readonly TransactionInfo m_TransactionInfo = new TransactionInfo(null, "Null transaction") {State = TransactionState.Started};

        public TransactionInfo TransactionInfo
        {
            get { return m_TransactionInfo; }
        }

        /// <summary>
        /// Gets a new, empty context on each call, so data added to it is not kept.
        /// </summary>
        public ITransactionContext Context
        {
            get { return new TransactionContext(); }
        }

        public ITransaction Parent
        {
            get { return null; }
        }

        public bool IsRoot
        {
            get { return true; }
        }

        public bool IsEmpty
        {
            get { return true; }
        }

        /// <summary>
        /// Gets <c>null</c>: the transaction records no actions.
        /// </summary>
        public IUndoRedoStack UndoRedoStack
        {
            get { return null; }
        }

        public void Initialize(ITransaction parent, string description, object id)
        {
        }

        public void Optimize()
        {
        }

        public void Commit()
        {
        }

        public void Abort()
        {
        }

        public void Abort(Exception exception)
        {
        }

        public void Dispose()
        {
        }

        public override string ToString()
        {
            return "Null transaction";
        }
    }
}
