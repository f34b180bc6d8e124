using System;

namespace Ixvivex.Core.Runtime.UndoRedo
{
    /// <summary>
    /// Contains information about a transaction that is currently running or has
    /// just finished.
    /// </summary>
    public class TransactionEventArgs : EventArgs
    {
        /// <summary>
        /// The <see cref="ITransaction"/> that is currently running or about to start.
        /// For +/-generated transactions, this transaction is identical to the one which has
        /// triggered the undo/redo.
        /// </summary>
        public ITransaction Transaction
        {
            get;
            private set;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="transaction">For +/-generated transactions, this transaction has to be
        /// the one which has triggered the undo/redo.</param>
        public TransactionEventArgs(ITransaction transaction)
        {
            if (transaction == null)
                throw new ArgumentNullException("transaction");

            Transaction = transaction;
        }
    }
}
