/*
 * Runs caller actions inside a conversation of the domain model store, either starting a new one
 * or joining one already open. The writing methods commit or roll back only when they started the
 * conversation, so nested calls leave completion to the outermost caller, and every exception is
 * rethrown. The read methods take a read-only conversation and neither commit nor roll back.
 */
using System;
using System.Collections.Generic;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;
using Ixvivex.DomainModel;

namespace Ixvivex.Persistence.Internal
{

    [UsedImplicitly]
    [Component(typeof(IInConversation), typeof(InConversation), "ixvivex.persistence.internal.inConversation", "ixvivex.persistence.internal")]
    internal class InConversation : IInConversation
    {

        public IEnumerable<T> ReadWrite<T>(IDomainModelStoreAware o, string taskDescription, Func<IConversation, IList<T>> action) where T : IDomainModelStoreAware
        {
            IConversation conversation;
            // The returned flag is true only when this call opened the conversation, and it
            // decides below whether this call ends it.
            bool thisIsTheConversationStarter = o.DomainModelStore.BeginOrReuseConversation(taskDescription, out conversation);
            IList<T> result;
            try
            {
                result = action.Invoke(conversation);
                // A joined conversation is left open so the outer starter commits all of its work
                // at once.
                if (thisIsTheConversationStarter)
                {
                    conversation.Commit();
                }
            }
            catch (Exception)
            {
                if (thisIsTheConversationStarter)
                {
                    conversation.Rollback();
                }
                // A bare throw keeps the original stack trace, but a rollback that itself throws
                // would replace this exception.
                throw;
            }
            return result;
        }

        public bool TryPerform(IDomainModelStoreAware o, string taskDescription, Func<IConversation, bool> action)
        {
            // Unwraps the store so that both overloads share one commit and rollback path.
            return TryPerform(o.DomainModelStore, taskDescription, action);
        }

        public bool TryPerform(IDomainModelStore o, string taskDescription, Func<IConversation, bool> action)
        {
            IConversation conversation;
            bool thisIsTheConversationStarter = o.BeginOrReuseConversation(taskDescription, out conversation);
            bool result;
            try
            {
                result = action.Invoke(conversation);
                if (thisIsTheConversationStarter)
                {
                    conversation.Commit();
                }
            }
            catch (Exception)
            {
                if (thisIsTheConversationStarter)
                {
                    conversation.Rollback();
                }
                throw;
            }
            return result;
        }

        public T Read<T>(IDomainModelStoreAware o, string taskDescription, Func<IReadOnlyConversation, T> action)
        {
            // Nothing is committed, rolled back or closed here; the conversation is only handed to
            // the action.
            IReadOnlyConversation conversation = o.DomainModelStore.BeginOrReuseReadOnlyConversation(taskDescription);
            return action.Invoke(conversation);
        }

        public IList<T> Read<T>(IDomainModelStoreAware o, string taskDescription, Func<IReadOnlyConversation, IList<T>> action)
        {
            IReadOnlyConversation conversation = o.DomainModelStore.BeginOrReuseReadOnlyConversation(taskDescription);
            return action.Invoke(conversation);
        }
    }

}
