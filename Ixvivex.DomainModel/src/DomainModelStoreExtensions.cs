using System;

namespace Ixvivex.DomainModel
{
  public static class DomainModelStoreExtensions
  {
    /// <summary>
    /// Executes the provided action in a new conversation. The conversation
    /// is commited if the provided action successfully completes. Otherwise the 
    /// conversation is rolled back and the initial exception is propagated.
    /// </summary>
    /// <param name="domainModelStore"></param>
    /// <param name="action"></param>
    /// <param name="description"></param>
    public static void ExecuteInNewConversation(this IDomainModelStore domainModelStore, Action action, string description)
    {
      if (domainModelStore == null)
        throw new ArgumentNullException("domainModelStore");
      if (action == null)
        throw new ArgumentNullException("action");

      // BeginConversation is called outside the try, so if it throws nothing gets rolled back.
      IConversation conversation = domainModelStore.BeginConversation(description);
      try
      {
        action();
        // The conversation is disposed after a successful commit, or after the rollback on failure.
        conversation.Commit();
        conversation.Dispose();
      }
      catch
      {
        // If Commit itself throws, Rollback is still called on the same conversation.
        if (conversation != null)
        {
          // If Rollback throws, its exception replaces the original one.
          conversation.Rollback();
          conversation.Dispose();
        }
        // A bare throw keeps the original stack trace.
        throw;
      }
    }

    /// <summary>
    /// Executes the provided action passing the conversation created by this
    /// method. The conversation is commited if the provided action successfully 
    /// completes. Otherwise the conversation is rolled back and the initial exception
    /// is propagated.
    /// </summary>
    public static void ExecuteInNewConversation(this IDomainModelStore domainModelStore, Action<IConversation> action, string description)
    {
      if (domainModelStore == null)
        throw new ArgumentNullException("domainModelStore");
      if (action == null)
        throw new ArgumentNullException("action");

      IConversation conversation = domainModelStore.BeginConversation(description);
      try
      {
        action(conversation);
        conversation.Commit();
        conversation.Dispose();
      }
      catch
      {
        if (conversation != null)
        {
          conversation.Rollback();
          conversation.Dispose();
        }
        throw;
      }
    }

    /// <summary>
    /// Executes the provided function in a new conversation. The conversation
    /// is commited if the provided function successfully completes. Otherwise the 
    /// conversation is rolled back and the initial exception is propagated.
    /// </summary>
    /// <param name="domainModelStore"></param>
    /// <param name="function"></param>
    /// <returns></returns>
    public static T ExecuteInNewConversation<T>(this IDomainModelStore domainModelStore, Func<T> function, string description)
    {
      // Messages are not suspended by default (suspendMessages is false).
      return ExecuteInNewConversation(domainModelStore, function, description, false);
    }

    /// <summary>
    /// Executes the provided function in a new conversation. The conversation
    /// is commited if the provided function successfully completes. Otherwise the 
    /// conversation is rolled back and the initial exception is propagated.
    /// </summary>
    /// <param name="domainModelStore"></param>
    /// <param name="function"></param>
    /// <param name="suspendMessages"></param>
    /// <returns></returns>
    public static T ExecuteInNewConversation<T>(this IDomainModelStore domainModelStore, Func<T> function, string description, bool suspendMessages)
    {
      if (domainModelStore == null)
        throw new ArgumentNullException("domainModelStore");
      if (function == null)
        throw new ArgumentNullException("function");

      // suspendMessages is passed on to BeginConversation.
      IConversation conversation = domainModelStore.BeginConversation(description, suspendMessages);
      try
      {
        T resultValue = function();
        conversation.Commit();
        conversation.Dispose();
        // The result is returned only once the commit has succeeded.
        return resultValue;
      }
      catch
      {
        if (conversation != null)
        {
          conversation.Rollback();
          conversation.Dispose();
        }
        throw;
      }
    }
  }
}
