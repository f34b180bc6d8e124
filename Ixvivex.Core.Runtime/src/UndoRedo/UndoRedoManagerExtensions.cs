using System;

namespace Ixvivex.Core.Runtime.UndoRedo
{
    /// <summary>
    /// A number of extras for the UndoRedoManager.
    /// </summary>
    public static class UndoRedoManagerExtensions
    {
        /// <summary>
        /// Does the transaction.
        /// </summary>
        /// <param name="undoRedoManager">The undo redo manager.</param>
        /// <param name="transactionDescription">The transaction description.</param>
        /// <param name="action">The action.</param>
        /// <param name="invisible">if set to <see langword="true"/> [invisible].</param>
        public static void DoTransaction(this IUndoRedoManager undoRedoManager, string transactionDescription,
                                         Action<IUndoRedoManager> action, bool invisible)
        {
            // Unlike TryDoTransaction, this always creates a new transaction even when one is
            // already started and even during undo redo.
            ITransaction transaction = undoRedoManager.CreateTransaction(transactionDescription);
            if (invisible)
            {
                // Made invisible before the action runs so that everything the action records
                // belongs to the hidden transaction.
                transaction.MakeInvisible();
            }
            try
            {
                action(undoRedoManager);
                transaction.Commit();
            }
            catch (Exception x)
            {
                // The state check keeps an exception thrown by Commit itself from triggering Abort
                // on a transaction that already left Started.
                if (transaction.TransactionInfo.State == TransactionState.Started)
                {
                    transaction.Abort(x);
                }
                throw;
            }
        }

        /// <summary>
        /// Does the transaction.
        /// </summary>
        /// <param name="undoRedoManager">The undo redo manager.</param>
        /// <param name="transactionDescription">The transaction description.</param>
        /// <param name="action">The action.</param>
        /// <param name="invisible">if set to <see langword="true"/> [invisible].</param>
        /// <param name="syncable">The syncable.</param>
        public static void DoTransaction(this IUndoRedoManager undoRedoManager, string transactionDescription, Action<IUndoRedoManager> action, bool invisible, ISyncable syncable)
        {
            if (action == null)
            { 
                throw new ArgumentNullException("action");
            }
            if(syncable == null)
            { 
                throw new ArgumentNullException("syncable");
            }

            ITransaction transaction = undoRedoManager.CreateTransaction(transactionDescription);
            if (invisible)
            {
                transaction.MakeInvisible();
            }
            try
            {
                action(undoRedoManager);
                // The sync action is added after the action's own changes so it sits last in the
                // transaction.
                undoRedoManager.AddUndoRedoAction(new UndoRedoSyncAction(syncable));
                transaction.Commit();
            }
            catch (Exception x)
            {
                if (transaction.TransactionInfo.State == TransactionState.Started)
                {
                    transaction.Abort(x);
                }
                throw;
            }
        }

	    /// <summary>
	    /// Tries the do transaction.
	    /// </summary>
	    /// <param name="undoRedoManager">The undo redo manager.</param>
	    /// <param name="transactionDescription">The transaction description.</param>
	    /// <param name="action">The action.</param>
	    /// <param name="invisible">if set to <see langword="true" /> [invisible].</param>
	    /// <param name="syncable">The syncable.</param>
	    /// <returns><see langword="true"/> if action was executed; otherwise <see langword="false"/>.</returns>
	    public static bool TryDoTransaction(this IUndoRedoManager undoRedoManager, string transactionDescription, Action<IUndoRedoManager> action, bool invisible, ISyncable syncable)
	    {
		    if (action == null)
		    {
			    throw new ArgumentNullException("action");
		    }
		    if (syncable == null)
		    {
			    throw new ArgumentNullException("syncable");
		    }

		    return TryDoTransactionCore(undoRedoManager, transactionDescription, action, invisible, syncable);
	    }

	    /// <summary>
	    /// Tries the do transaction.
	    /// </summary>
	    /// <param name="undoRedoManager">The undo redo manager.</param>
	    /// <param name="transactionDescription">The transaction description.</param>
	    /// <param name="action">The action.</param>
	    /// <param name="invisible">if set to <see langword="true" /> [invisible].</param>
	    /// <returns><see langword="true"/> if action was executed; otherwise <see langword="false"/>.</returns>
	    public static bool TryDoTransaction(this IUndoRedoManager undoRedoManager, string transactionDescription, Action<IUndoRedoManager> action, bool invisible)
	    {
		   return TryDoTransactionCore(undoRedoManager, transactionDescription, action, invisible);
	    }

	    static bool TryDoTransactionCore(IUndoRedoManager undoRedoManager, string transactionDescription, Action<IUndoRedoManager> action, bool invisible, ISyncable syncable = null)
	    {
		    // During undo or redo nothing is executed and false is returned, so callers must not
		    // assume the action ran.
		    if (undoRedoManager.UndoRedoInProgress)
		    {
			    return false;
		    }

		    // When a transaction is already open the action joins it; the description and
		    // invisible flag are ignored and nothing is committed here.
		    if (undoRedoManager.TransactionStarted)
		    {
			    action(undoRedoManager);
			    if(syncable != null)
			    {
				 undoRedoManager.AddUndoRedoAction(new UndoRedoSyncAction(syncable));   
			    }
			    return true;
		    }
		    else
		    {
			    ITransaction transaction = undoRedoManager.CreateTransaction(transactionDescription);
			    if (invisible)
			    {
				    transaction.MakeInvisible();
			    }
			    try
			    {
				    action(undoRedoManager);
				    if(syncable != null)
				    {
					 undoRedoManager.AddUndoRedoAction(new UndoRedoSyncAction(syncable));   
				    }
				    transaction.Commit();
			    }
			    catch (Exception x)
			    {
				    if (transaction.TransactionInfo.State == TransactionState.Started)
				    {
					    transaction.Abort(x);
				    }
				    throw;
			    }
		    }
		    return true;
	    }

	    /// <summary>
	    /// Tries to do invisible transaction.
	    /// </summary>
	    /// <param name="undoRedoManager">The undo redo manager.</param>
	    /// <param name="transactionDescription">The transaction description.</param>
	    /// <param name="action">The action.</param>
	    /// <returns><see langword="true"/> if action was executed; otherwise <see langword="false"/>.</returns>
	    public static bool TryDoInvisibleTransaction(this IUndoRedoManager undoRedoManager, string transactionDescription, Action<IUndoRedoManager> action)
	    {
		    if (action == null)
		    {
			    throw new ArgumentNullException("action");
		    }

		    // The Action overload is chosen, with no syncable, so no sync action is recorded.
		    return TryDoTransactionCore(undoRedoManager, transactionDescription, action, true);
	    }

	    /// <summary>
	    /// Tries to do invisible transaction with <see cref="IUndoRedoAction"/>.
	    /// </summary>
	    /// <param name="undoRedoManager">The undo redo manager.</param>
	    /// <param name="transactionDescription">The transaction description.</param>
	    /// <param name="undoRedoAction">The undo redo action.</param>
	    /// <returns><see langword="true"/> if undo redo operation has been committed; otherwise <see langword="false"/>.</returns>
	    public static bool TryDoInvisibleTransaction(this IUndoRedoManager undoRedoManager, string transactionDescription, IUndoRedoAction undoRedoAction)
	    {
		    if (undoRedoAction == null)
		    {
			    throw new ArgumentNullException("undoRedoAction");
		    }

		    // Resolves to the IUndoRedoAction overload below, which adds the action itself instead
		    // of running code.
		    return TryDoTransactionCore(undoRedoManager, transactionDescription, undoRedoAction, true);
	    }

	    static bool TryDoTransactionCore(IUndoRedoManager undoRedoManager, string transactionDescription, IUndoRedoAction undoRedoAction, bool invisible)
	    {
		    if (undoRedoManager.UndoRedoInProgress)
		    {
			    return false;
		    }

		    if (undoRedoManager.TransactionStarted)
		    {
			    // Joins the open transaction; the outer transaction decides about commit or abort.
			    undoRedoManager.AddUndoRedoAction(undoRedoAction);
			    return true;
		    }
		    else
		    {
			    ITransaction transaction = undoRedoManager.CreateTransaction(transactionDescription);
			    if (invisible)
			    {
				    transaction.MakeInvisible();
			    }
			    try
			    {
				    undoRedoManager.AddUndoRedoAction(undoRedoAction);
				    transaction.Commit();
			    }
			    catch (Exception x)
			    {
				    if (transaction.TransactionInfo.State == TransactionState.Started)
				    {
					    transaction.Abort(x);
				    }
				    throw;
			    }
		    }
		    return true;
	    }
    }
}
