/*
 * Fluent chain for running work in a conversation. Each step returns an interface that offers only
 * the steps allowed next: ForStoreOf, then optionally Before, Finally and OnCatched, in that
 * order. Every interface after ForStoreOf can end the chain with Do.
 */
namespace Ixvivex.DomainModel.Conversations.Dsl
{
  using System;

  public interface IWithConversation
  {
    IWithConversationForStoreOf ForStoreOf(IDomainModelStoreAware storeAware);
  }

  public interface IWithConversationBefore : IWithConversationDo
  {
    
    IWithConversationFinally Finally(Action action);
  }

  public interface IWithConversationDo
  {

    void Do(Action action);
  }

  public interface IWithConversationFinally : IWithConversationDo
  {
    IWithConversationOnCatched OnCatched(Action<Exception> action);
  }

  public interface IWithConversationForStoreOf : IWithConversationDo
  {
    IWithConversationBefore Before(Action action);

    IWithConversationFinally Finally(Action action);

    IWithConversationOnCatched OnCatched(Action<Exception> action);
  }
}
