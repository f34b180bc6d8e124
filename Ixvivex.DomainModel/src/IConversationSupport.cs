namespace Ixvivex.DomainModel
{
  using System.Collections.Generic;

  using Iesi.Collections;

  /// <summary>
  /// Service interface that lets persistors implement conversation handling. DomainModelService checks in instance's
  /// Container, looks for the persistor of that model store, and if that persistor is not null and provides this service,
  /// the DomainModelService delegates all conversational tasks (begin conversation, save, delete, commit, rollback...) to
  /// the persistor.
  /// </summary>
  public interface IConversationSupport
  {
    #region methods

    /// <summary>
    /// The persistor is to delete the provided object (instance) from the database. Since there is no
    /// Load operation from the DomainModel.Store-client code, all that client code knows is that given
    /// object is a subject of operation in the current conversation.
    /// </summary>
    /// <param name="conversation">Conversation that client checks in with</param>
    /// <param name="o">Instance that will get deleted from the database</param>
    void DeleteInstance(IConversation conversation, object o);

    /// <summary>
    /// Deletes objects in the set from the provided store.
    /// </summary>
    void DeleteInstance(IConversation conversation, ISet setOfObjects);

    /// <summary>
    /// The persistor is to delete the provided object (instance) from the database. Since there is no
    /// Load operation from the DomainModel.Store-client code, all that client code knows is that given
    /// object is a subject of operation in the current conversation.
    /// </summary>
    /// <param name="conversation">Conversation that client checks in with</param>
    /// <param name="o">Instance that will get deleted from the database</param>
    /// <param name="brokenInstances">Instances broken as result of this delete operation</param>
    /// <returns>Indication whether delete succeeded or no</returns>
    bool TryDeleteInstance(IConversation conversation, object o, out ISet brokenInstances);

    /// <summary>
    /// Checks in try-mode whether all instances in the provided set can be deleted.
    /// </summary>
    /// <returns>Flag indicating true, when all instances could be deleted, otherwise false.</returns>
    bool TryDeleteInstance(IConversation conversation, ISet setOfObjects, out ISet brokenInstances);

    /// <summary>
    /// Executes a query string within the scope of the given conversation
    /// </summary>
    /// <param name="conversation">A conversation used within the query process</param>
    /// <param name="queryObject">A query object which is used for querying; contains a query string and query type</param>
    /// <returns>Result list when the selected query type is "Query", otherwise null</returns>
    IList<object> Query(IReadOnlyConversation conversation, object queryObject);

    /// <summary>
    /// Typed form of Query; the same rule on the query type applies, so null may come back.
    /// </summary>
    IList<TInstance> Query<TInstance>(IReadOnlyConversation conversation, object queryObject);

    /// <summary>
    /// The persistor is expected to decide how/where to save the provided instance,
    /// or to determine whether the instance has already been saved and does not
    /// need any more processing.
    /// </summary>
    /// <param name="o">The instancet that ought to get saved</param>
    void SaveInstance(IConversation conversation, object o);

    /// <summary>
    /// Writes the conversation's unit of work to the persistor's store.
    /// </summary>
    void Commit(IConversation conversation);

    /// <summary>
    /// Discards the conversation's changes in the persistor.
    /// </summary>
    void Rollback(IConversation conversation);

    /// <summary>
    /// Rolls back all changes done in a conversation in other namespaces, or additional changes done in
    /// different environments, e.g. in other threads.
    /// </summary>
    void RollbackOrphaned(IConversation conversation);
    #endregion // methods
  }
}
