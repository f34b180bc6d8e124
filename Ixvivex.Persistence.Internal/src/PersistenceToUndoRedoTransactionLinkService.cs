/*
 * Turns message-bus update conversations into undo/redo transactions and records creation and
 * deletion of recoverable items as undo actions. Each BeforeBeginUpdate pushes a new transaction
 * onto a stack. The matching AfterEndUpdate pops the most recent one and commits or aborts it
 * according to the update's final state, so nested updates close innermost first. While an undo or
 * redo is running, none of the handlers records anything, which keeps pushes and pops paired.
 */
using System;
using System.Collections.Generic;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.UndoRedo;
using Ixvivex.DomainModel;
using Ixvivex.DomainModel.MessageBus;

namespace Ixvivex.Persistence.Internal
{
    [Service(typeof(IPersistenceToUndoRedoTransactionLinkService), typeof(PersistenceToUndoRedoTransactionLinkService), "ixvivex.persistence.internal.persistenceToUndoRedoTransactionLinkService", "ixvivex.persistence.internal")]
    internal class PersistenceToUndoRedoTransactionLinkService : Service, IPersistenceToUndoRedoTransactionLinkService
    {
        public PersistenceToUndoRedoTransactionLinkService(IDomainModelService domainModelService, IUndoRedoManager undoRedoManager)
        {
            if (domainModelService == null)
            {
                throw new ArgumentNullException(nameof(domainModelService));
            }
            if (undoRedoManager == null)
            {
                throw new ArgumentNullException(nameof(undoRedoManager));
            }

            this.m_DomainModelService = domainModelService;
            this.m_UndoRedoManager = undoRedoManager;
        }

        private readonly IDomainModelService m_DomainModelService;
        private readonly IUndoRedoManager m_UndoRedoManager;
        /// <summary>
        /// Open transactions, innermost conversation on top.
        /// </summary>
        private readonly Stack<Core.Runtime.UndoRedo.ITransaction> m_Transactions = new Stack<Core.Runtime.UndoRedo.ITransaction>();

        protected override void StartCore()
        {
            base.StartCore();

            // Handlers are attached on start; an update that begins before this point has no
            // transaction to pop when it ends.
            IMessageBus mb = this.m_DomainModelService.MessageBus;
            mb.BeforeBeginUpdate += this.BeforeConversationStarted;
            mb.AfterEndUpdate += this.AfterConversationEnded;
            mb.ItemDeleted += this.ItemDeleted;
            mb.ItemCreated += this.ItemCreated;
        }

        /// <summary>
        /// Records a deletion action only for items implementing IRecoverable, and only when no
        /// undo or redo is running.
        /// </summary>
        private void ItemDeleted(object sender, ItemDeletedEventArgs e)
        {
            if (e.Item is IRecoverable)
            {
                if (this.m_UndoRedoManager.UndoRedoInProgress)
                {
                    return;
                }
                IRecoverable recoverable = (IRecoverable)e.Item;
                this.m_UndoRedoManager.AddUndoRedoAction(new UndoRedoRecoverableObjectDeletedAction(recoverable));
            }
        }

        /// <summary>
        /// Records a creation action only for items implementing IRecoverable, and only when no
        /// undo or redo is running.
        /// </summary>
        private void ItemCreated(object sender, ItemCreatedEventArgs e)
        {
            if (e.Item is IRecoverable)
            {
                if (this.m_UndoRedoManager.UndoRedoInProgress)
                {
                    return;
                }
                IRecoverable recoverable = (IRecoverable)e.Item;
                this.m_UndoRedoManager.AddUndoRedoAction(new UndoRedoRecoverableObjectCreatedAction(recoverable));
            }
        }

        private void BeforeConversationStarted(object sender, BeginUpdateEventArgs e)
        {
            // Skipping the push here matches the skipped pop in AfterConversationEnded, so the
            // stack stays balanced across undo/redo.
            if (this.m_UndoRedoManager.UndoRedoInProgress)
            {
                this.Log.DebugFormat("Conversation started while UndoRedoInProgress ({0})", sender);
                return;
            }

            // The transaction takes the update's description as its name.
            this.m_Transactions.Push(this.m_UndoRedoManager.CreateTransaction(e.UpdateStatus.Description));
        }

        private void AfterConversationEnded(object sender, EndUpdateEventArgs e)
        {
            if (this.m_UndoRedoManager.UndoRedoInProgress)
            {
                this.Log.DebugFormat("Conversation ended while UndoRedoInProgress ({0})", sender);
                return;
            }
            // An end event with no open transaction throws InvalidOperationException rather than
            // popping an empty stack.
            if (this.m_Transactions.Count == 0)
            {
                throw new InvalidOperationException("Trying to end conversation but stack of conversations is empty.");
            }

            Core.Runtime.UndoRedo.ITransaction transaction = this.m_Transactions.Pop();
            // Success commits and Failure aborts. Any other final state throws after the
            // transaction has already been popped, so it is neither committed nor aborted.
            switch (e.UpdateStatus.FinalState)
            {
                case FinalOperationState.Success:
                    transaction.Commit();
                    break;
                case FinalOperationState.Failure:
                    transaction.Abort();
                    break;
                default:
                    throw new InvalidOperationException("Detected invalid final operation state in conversation.");
            }
        }
    }
}
