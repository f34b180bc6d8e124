/*
 * Helpers that run a callback inside a conversation of a store-aware object or a store, labelled
 * with a task description. Read passes a read-only conversation, while ReadWrite and TryPerform
 * pass a writable one. TryPerform returns the callback's bool.
 */
namespace Ixvivex.DomainModel
{
  using System;
  using System.Collections.Generic;

  public interface IInConversation
  {
    IEnumerable<T> ReadWrite<T>(IDomainModelStoreAware o, string taskDescription, Func<IConversation, IList<T>> action)
      where T : IDomainModelStoreAware;
    
    T Read<T>(IDomainModelStoreAware o, string taskDescription, Func<IReadOnlyConversation, T> action);
    IList<T> Read<T>(IDomainModelStoreAware o, string taskDescription, Func<IReadOnlyConversation, IList<T>> action);

    bool TryPerform(IDomainModelStoreAware o, string taskDescription, Func<IConversation, bool> action);
    bool TryPerform(IDomainModelStore o, string taskDescription, Func<IConversation, bool> action);
  }
}
