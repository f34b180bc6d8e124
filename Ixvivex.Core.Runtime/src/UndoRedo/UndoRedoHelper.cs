using System;

namespace Ixvivex.Core.Runtime.UndoRedo
{
    /// <summary>
    /// A class that provides the HELPER methods used for undo redo management.
    /// </summary>
    public static class UndoRedoHelper
    {
        /// <summary>
        /// Tries to start the transaction.
        /// </summary>
        /// <param name="obj">The object that is to be checked for undo redo.</param>
        /// <param name="description">The transaction description.</param>
        /// <param name="transaction">[out] The transaction that was started.</param>
        /// <returns><see langword="true"/> if undo redo operation is supported (<see cref="UndoRedoManager"/> is available); otherwise <see langword="false"/>.</returns>
        public static bool TryStartTransaction(object obj, string description, out ITransaction transaction)
        {
            // Any object that does not implement IUndoRedoManagerAware, null included, yields
            // false with a null transaction, so callers must check the result before using the
            // transaction.
            IUndoRedoManagerAware undoRedoManagerAware = obj as IUndoRedoManagerAware;
            if (undoRedoManagerAware == null)
            {
                transaction = null;
                return false;
            }
            // Unlike the extension method of the same name, this does not check TransactionStarted
            // or a null manager; a null UndoRedoManager throws here.
            transaction = undoRedoManagerAware.UndoRedoManager.CreateTransaction(description);
            return true;
        }

        /// <summary>
        /// Answers the question if a transaction is currently started. If object is not <see cref="IUndoRedoManagerAware"/>,
        /// there obviously can be no transaction started, so <see langword="false"/> is returned.
        /// </summary>
        /// <param name="obj">The object that is to be checked for transaction.</param>
        /// <returns><see langword="true"/> if transaction is started; otherwise <see langword="false"/>.</returns>
        public static bool TransactionStarted(object obj)
        {
            IUndoRedoManagerAware undoRedoManagerAware = obj as IUndoRedoManagerAware;
            if (undoRedoManagerAware == null)
            {
                return false;
            }
            // Assumes UndoRedoManager is non-null once the object is aware; IsUndoRedoInProgress
            // below guards against null, this does not.
            return undoRedoManagerAware.UndoRedoManager.TransactionStarted;
        }

        /// <summary>
        /// Executes the specified action inside transaction provided. If the undo redo implementation for the current context does
        /// not support transactions, action will be executed, but no transactions will be used.
        /// </summary>
        /// <param name="undoRedoManagerAware">The object that supports transaction handling.</param>
        /// <param name="description">The transaction action description.</param>
        /// <param name="action">The action to execute.</param>
        public static void ExecuteInTransaction(object undoRedoManagerAware, string description, System.Action action)
        {
            ITransaction transaction;
            // When no transaction could be started the action still runs, just without commit or
            // abort around it.
            bool started = TryStartTransaction(undoRedoManagerAware, description, out transaction);
            try
            {
                action();

                if (started)
                {
                    // Commit sits inside the try so that a failing commit is also routed to Abort.
                    transaction.Commit();
                }
            }
            catch (Exception x)
            {
                if (started)
                {
                    // The original exception is passed to Abort and then rethrown with "throw;" so
                    // its stack trace is kept.
                    transaction.Abort(x);
                }
                throw;
            }
        }

        /// <summary>
        /// Check if undo or redo operation is executing.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns><see langword="true"/> if undo or redo is executing; otherwise, <see langword="false"/>.</returns>
        public static bool IsUndoRedoInProgress(object obj)
        {
            IUndoRedoManagerAware aware = obj as IUndoRedoManagerAware;
            // Short-circuit order matters: the manager is read only after the cast succeeded and
            // checked for null before its flag is read.
            return aware != null && aware.UndoRedoManager != null && aware.UndoRedoManager.UndoRedoInProgress;
        }
    }
}
