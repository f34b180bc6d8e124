/*
 * Registered as the component behind IConversationProvider, this turns a conversation id into a
 * WithConversation builder, and rejects a null id before anything is built.
 */
using System;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;
using Ixvivex.DomainModel.Conversations.Dsl;

namespace Ixvivex.DomainModel.Conversations
{
   [UsedImplicitly]
   [Component(typeof(IConversationProvider), typeof(ConversationProvider), "ixvivex.domainModel.conversation.provider", "ixvivex.domainModel")]
   class ConversationProvider : IConversationProvider
   {
      #region Public methods.

      public IWithConversation Create([NotNull] string id)
      {
         if (id == null)
         {
            throw new ArgumentNullException("id");
         }

         // Each call creates a fresh builder and caches nothing, so two calls with the same id
         // give two distinct objects.
         return new WithConversation(id);
      }

      #endregion
   }
}
