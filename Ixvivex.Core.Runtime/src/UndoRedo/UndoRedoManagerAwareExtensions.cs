using System;

namespace Ixvivex.Core.Runtime.UndoRedo
{
    /// <summary>
    /// UndoRedoManagerAware extension methods.
    /// </summary>
    public static class UndoRedoManagerAwareExtensions
    {
        /// <summary>
        /// Gets the empty pre action.
        /// </summary>
        /// <param name="undoRedoManagerAware">The undo redo provider.</param>
        /// <returns>System.Action that does nothing.</returns>
        public static System.Action EmptyPreAction(this IUndoRedoManagerAware undoRedoManagerAware)
        {
            // One shared no-op instance is returned, so repeated calls allocate nothing.
            return m_EmptyPreAction;
        }

        static readonly System.Action m_EmptyPreAction = () => { };

        /// <summary>
        /// Gets the empty post action.
        /// </summary>
        /// <typeparam name="T">Post action parameter type.</typeparam>
        /// <param name="undoRedoManagerAware">The undo redo provider.</param>
        /// <returns>System.Action that does nothing</returns>
        public static System.Action<T> EmptyPostAction<T>(this IUndoRedoManagerAware undoRedoManagerAware)
        {
            // A new lambda is returned per call because a static field cannot be shared across
            // every T here.
            return a => { };
        }

        /// <summary>
        /// Tries to start new transaction and answers question if transaction is started.
        /// </summary>
        /// <param name="undoredoManagerAware">The undo redo manager aware object.</param>
        /// <param name="description">The transaction description.</param>
        /// <param name="transaction">[out] Transaction that is started.</param>
        /// <returns><see langword="true" /> If transaction was started; otherwise return <see langword="false" />.</returns>
        public static bool TryStartTransaction(this IUndoRedoManagerAware undoredoManagerAware, string description,
                                               out ITransaction transaction)
        {
            var undoRedoManager = undoredoManagerAware.UndoRedoManager;
            // A transaction already in progress is not nested; false is returned and the outer
            // transaction keeps ownership, so only the outermost caller commits or aborts.
            if (undoRedoManager != null && !undoRedoManager.TransactionStarted)
            {
                transaction = undoredoManagerAware.UndoRedoManager.CreateTransaction(description);
                // A manager returning null from CreateTransaction is reported as not started
                // rather than failing.
                return transaction != null;
            }
            transaction = null;
            return false;
        }

        /// <summary>
        /// Tries to commit or abort existing transaction. If transaction is not started, nothing will be done.
        /// </summary>
        /// <param name="undoRedoManagerAware">The undo redo manager aware.</param>
        /// <param name="transactionStarted">if set to <see langword="true" /> [transaction started].</param>
        /// <param name="success">if set to <see langword="true" /> [success].</param>
        /// <param name="transaction">The transaction.</param>
        /// <exception cref="System.ArgumentNullException">transaction</exception>
        public static void TryFinishTransaction(this IUndoRedoManagerAware undoRedoManagerAware,
                                                bool transactionStarted, bool success, ITransaction transaction)
        {
            // When transactionStarted is false nothing happens, letting an inner call that did not
            // start the transaction leave commit or abort to its owner.
            if (transactionStarted)
            {
                if (transaction == null)
                {
                    throw new ArgumentNullException("transaction");
                }
                if (success)
                {
                    transaction.Commit();
                }
                else if (transaction.TransactionInfo.State == TransactionState.Started)
                {
                    transaction.Abort();
                }
            }
        }

        /// <summary>
        /// Performs the property change.
        /// </summary>
        /// <typeparam name="T">Type of the property.</typeparam>
        /// <param name="undoRedoManagerAware">The undo redo provider.</param>
        /// <param name="description">The description.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        /// <param name="propertySetter">The property setter.</param>
        public static void PerformPropertyChange<T>(this IUndoRedoManagerAware undoRedoManagerAware, string description,
                                                    T oldValue, T newValue, System.Action<T> propertySetter)
        {
            if (propertySetter == null)
            {
                throw new ArgumentNullException("propertySetter");
            }

            // Null pre and post actions are passed on purpose; only this overload allows them to
            // be absent.
            PerformPropertyChangeCore(undoRedoManagerAware, description, oldValue, newValue, propertySetter, null, null);
        }

        /// <summary>
        /// Performs the property change.
        /// </summary>
        /// <typeparam name="T">Type of the property.</typeparam>
        /// <param name="undoRedoManagerAware">The undo redo provider.</param>
        /// <param name="description">The description.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        /// <param name="propertySetter">The property setter.</param>
        /// <param name="preAction">The pre action.</param>
        /// <param name="postAction">The post action.</param>
        /// <exception cref="System.ArgumentNullException">propertySetter</exception>
        public static void PerformPropertyChange<T>(this IUndoRedoManagerAware undoRedoManagerAware, string description,
                                                    T oldValue, T newValue, System.Action<T> propertySetter,
                                                    System.Action preAction, Action<T> postAction)
        {
            if (propertySetter == null)
            {
                throw new ArgumentNullException("propertySetter");
            }
            if (preAction == null)
            {
                // This overload demands explicit actions; EmptyPreAction and EmptyPostAction
                // supply no-op ones.
                throw new ArgumentNullException("preAction",
                                                "Use this.EmptyPreAction if you want  no action to be done.");
            }
            if (postAction == null)
            {
                throw new ArgumentNullException("postAction",
                                                "Use this.EmptyPostAction if you want no action to be done.");
            }

            PerformPropertyChangeCore(undoRedoManagerAware, description, oldValue, newValue, propertySetter, preAction,
                                      postAction);
        }

        static void PerformPropertyChangeCore<T>(this IUndoRedoManagerAware undoRedoManagerAware, string description,
                                                 T oldValue, T newValue, System.Action<T> propertySetter,
                                                 System.Action preAction, Action<T> postAction)
        {
            ITransaction transaction;
            // The manager may be null here; the change is then applied without any transaction or
            // undo record.
            bool transactionStarted = TryStartTransaction(undoRedoManagerAware, description, out transaction);
            try
            {
                if (preAction != null)
                {
                    preAction();
                }
                // The setter runs before the action is recorded, so a setter that throws leaves
                // nothing on the undo stack.
                propertySetter(newValue);

                if (undoRedoManagerAware.UndoRedoManager != null && undoRedoManagerAware.UndoRedoManager.Enabled
                    && (!undoRedoManagerAware.UndoRedoManager.UndoRedoInProgress))
                {
                    // Like TryAddUndoRedoAction, nothing is recorded while the manager is disabled
                    // or undo redo is in progress.
                    undoRedoManagerAware.UndoRedoManager.AddUndoRedoAction(new UndoRedoPropertyAction<T>(oldValue,
                                                                                                         newValue,
                                                                                                         propertySetter));
                }

                if (postAction != null)
                {
                    postAction(newValue);
                }

                // Only committed when this call started the transaction; inside an outer
                // transaction the action simply joins it.
                undoRedoManagerAware.TryFinishTransaction(transactionStarted, true, transaction);
            }
            catch
            {
                // A bare catch covers every exception, and the rethrow keeps the original one for
                // the caller.
                undoRedoManagerAware.TryFinishTransaction(transactionStarted, false, transaction);
                throw;
            }
        }

        /// <summary>
        /// Tries to add undo redo action to the current Undo Redo Manager Aware object.
        /// </summary>
        /// <param name="undoRedoManagerAware">The undo redo manager aware object.</param>
        /// <param name="undoRedoAction">The undo redo action to add.</param>
        /// <returns><see langword="true" /> if undo redo action was added successfully; otherwise, <see langword="false" />.</returns>
        public static bool TryAddUndoRedoAction(this IUndoRedoManagerAware undoRedoManagerAware,
                                                IUndoRedoAction undoRedoAction)
        {
            if (undoRedoManagerAware != null && undoRedoAction != null)
            {
                IUndoRedoManager undoRedoManager = undoRedoManagerAware.UndoRedoManager;
                // Nothing is recorded while undo or redo runs, otherwise replaying a setter would
                // push new actions onto the history it is replaying.
                if (undoRedoManager != null && undoRedoManager.Enabled && (!undoRedoManager.UndoRedoInProgress))
                {
                    undoRedoManager.AddUndoRedoAction(undoRedoAction);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Tries to the get the undo redo manager from the undo redo manager aware object.
        /// </summary>
        /// <param name="undoRedoManagerAware">The undo redo manager aware object.</param>
        /// <param name="undoRedoManager">[out] Instance of the undo redo manager.</param>
        /// <returns><see langword="true" /> if undo redo manager object is found or initialized; otherwise, <see langword="false" />.</returns>
        public static bool TryGetExecutableUndoRedoManager(this IUndoRedoManagerAware undoRedoManagerAware, out IUndoRedoManager undoRedoManager)
        {
            undoRedoManager = null;
            // Same conditions as TryAddUndoRedoAction, so a manager returned here can accept
            // actions.
            if (undoRedoManagerAware != null && undoRedoManagerAware.UndoRedoManager != null
                && undoRedoManagerAware.UndoRedoManager.Enabled && (!undoRedoManagerAware.UndoRedoManager.UndoRedoInProgress))
            {
                undoRedoManager = undoRedoManagerAware.UndoRedoManager;
            }
            return undoRedoManager != null;
        }

        /// <summary>
        /// Tries to add undo redo action to the current Undo Redo Manager Aware object. The action will be added only if old value is different 
        /// from the new value.
        /// </summary>
        /// <typeparam name="T">Type of the property we are changing.</typeparam>
        /// <param name="undoRedoManagerAware">The undo redo manager aware object.</param>
        /// <param name="oldValue">The old value of the property we are changing.</param>
        /// <param name="newValue">The new value of the property we are changing.</param>
        /// <param name="propertySetter">The function that will execute when undo or redo occur. It will set old of new value depending on the type of operation.</param>
        /// <exception cref="System.ArgumentNullException">propertySetter</exception>
        public static void TryAddUndoRedoPropertyAction<T>(this IUndoRedoManagerAware undoRedoManagerAware, T oldValue, T newValue, System.Action<T> propertySetter)
        {
            if (propertySetter == null)
            {
                throw new ArgumentNullException("propertySetter");
            }
            // Object.Equals treats two nulls as equal and otherwise uses the value's Equals, so an
            // unchanged value records no action.
            if (Object.Equals(oldValue, newValue))
            {
                return;
            }

            undoRedoManagerAware.TryAddUndoRedoAction(new UndoRedoPropertyAction<T>(oldValue, newValue, propertySetter));
        }
    }
}
