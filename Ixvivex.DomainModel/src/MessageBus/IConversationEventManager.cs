/*
 * Exposes events raised when a conversation finishes and when a conversation changes.
 */
namespace Ixvivex.DomainModel.MessageBus
{
  using System;

  public interface IConversationEventManager
  {
    event EventHandler<ConversationFinishedEventArgs> ConversationFinished;
    event EventHandler<ConversationChangedEventArgs> ConversationChanged;
  }
}
