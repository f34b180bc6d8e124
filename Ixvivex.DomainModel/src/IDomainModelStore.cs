namespace Ixvivex.DomainModel
{
  using System;
  using System.Collections.Generic;

  using Ixvivex.Core.Runtime;

	using Ixvivex.Core.Runtime.CodeAnalysis;
  using Ixvivex.DomainModel.MessageBus;
  
  /// <summary>
  /// Represents top-level container of all DomainModel instances. Each document opened is to be wrapped by an instance
  /// of this interface, and registered within the DomainModelService
  /// </summary>
  [LabelDecorator(
    "platform.domainModel.storeLabeler",
    "Name",
    "Description",
    IconId = "defaulticons.database.png",
    SelectedIconId = "defaulticons.database_go.png")]
  public interface IDomainModelStore : IRuntimePart, IIdentifiable<string>, IMessageBusAware
  {
    #region properties

    /// <summary>
    /// The name of the store.
    /// </summary>
    string Name { get; }
    
    /// <summary>
    /// The storte's description.
    /// </summary>
    string Description { get; }

    /// <summary>
    /// Gets flag indicating whether this store is still valid, or not. For example, inactive stores may have expired, so
    /// clients may request recreation or update of such stores.
    /// </summary>
    bool IsValid { get; }

    /// <summary>
    /// Returns the persistor of this store
    /// </summary>
    /// <returns>Concrete implementation of IModelStorePersistor</returns>
    TRepository GetDomainRepository<TRepository>()
      where TRepository : class;

    /// <summary>
    /// The store's activator.
    /// </summary>
    IDomainActivator Activator { get; set; }

    /// <summary>
    /// Gets flag indicating whether a conversation is active.
    /// </summary>
    bool IsConversationActive { get; }

    /// <summary>
    /// Gets the store's active conversation.
    /// </summary>
    IConversation ActiveConversation { get; }

    #endregion // properties

    #region methods
    
    /// <summary>
    /// Begins a new conversation if there is no conversation currently active, and returns that one.
    /// </summary>
    IConversation BeginConversation();

    /// <summary>
    /// Begins a new conversation if there is no conversation currently active, and returns that one.
    /// </summary>
    /// <param name="description">The conversation's description</param>
    IConversation BeginConversation(string description);

    /// <summary>
    /// Begins a new conversation if there is no conversation currently active, and returns that one.
    /// </summary>
    /// <param name="description">The conversation's description</param>
    /// <param name="suspendMessages">Flag indication whether to suspend message flow on the store's message bus.</param>
    IConversation BeginConversation(string description, bool suspendMessages);

    /// <summary>
    /// Begins a new conversation if there is no conversation currently active, and returns that one.
    /// </summary>
    /// <param name="description">The conversation's description</param>
    /// <param name="suspendMessages">Flag indication whether to suspend message flow on the store's message bus.</param>
    /// <param name="discardEvents">Flag indication whether to discard all message flow on the store's message bus.
    /// Implies suspendMessages.
    /// </param>
    IConversation BeginConversation(string description, bool suspendMessages, bool discardEvents);

    /// <summary>
    /// Begins or reuses a conversation that can only be used for querying objects.
    /// Modifying instances using a read-only conversation can lead to concurrency issues.
    /// </summary>
    /// <returns>Returns a read-only conversation.</returns>
    IReadOnlyConversation BeginOrReuseReadOnlyConversation();

    /// <summary>
    /// Begins or reuses a conversation that can only be used for querying objects.
    /// Modifying instances using a read-only conversation can lead to concurrency issues.
    /// </summary>
    /// <param name="description">The conversation's description</param>
    /// <returns>Returns a read-only conversation.</returns>
    IReadOnlyConversation BeginOrReuseReadOnlyConversation(string description);


    /// <summary>
    /// If ClosingStore is made true from outside - like from within ClosingDocument, then do
    /// nothing but return false - if this instance opened
    /// the conversation. Otherwise, new conversation is started.
    /// </summary>
    /// <param name="activeConversation">Initamove!ted to null</param>
    /// <returns>Whether this store is the one that started conversation</returns>
    bool BeginOrReuseConversation(out IConversation activeConversation);

    /// <summary>
    /// If ClosingStore is made true from outside - like from within ClosingDocument, then do
    /// nothing but return false - if this instance opened
    /// the conversation. Otherwise, new conversation is started.
    /// </summary>
    /// <param name="description">The conversation's description</param>
    /// <param name="activeConversation">Initamove!ted to null</param>
    /// <returns>Whether this store is the one that started conversation</returns>
    bool BeginOrReuseConversation(string description, out IConversation activeConversation);

    /// <summary>
    /// If ClosingStore is made true from outside - like from within ClosingDocument, then do
    /// nothing but return false - if this instance opened
    /// the conversation. Otherwise, new conversation is started.
    /// </summary>
    /// <param name="description">The conversation's description</param>
    /// <param name="suspendMessages">Flag indication whether to suspend message flow on the store's message bus.</param>
    /// <param name="activeConversation">Initamove!ted to null</param>
    /// <returns>Whether this store is the one that started conversation</returns>
    bool BeginOrReuseConversation(string description, bool suspendMessages, out IConversation activeConversation);

    /// <summary>
    /// If ClosingStore is made true from outside - like from within ClosingDocument, then do
    /// nothing but return false - if this instance opened
    /// the conversation. Otherwise, new conversation is started.
    /// </summary>
    /// <param name="description">The conversation's description</param>
    /// <param name="suspendMessages">Flag indication whether to suspend message flow on the store's message bus.</param>
    /// <param name="discardEvents">Flag indication whether to discard all message flow on the store's message bus.
    /// Implies suspendMessages.
    /// </param>
    /// <param name="activeConversation">Initamove!ted to null</param>
    /// <returns>Whether this store is the one that started conversation</returns>
    bool BeginOrReuseConversation(string description, bool suspendMessages, bool discardEvents, out IConversation activeConversation);

    /// <summary>
    /// Queries data that is available to the store's persistor by a query.
    /// </summary>
    /// <param name="queryObject">A query object that includes the query and the query type.</param>
    /// <returns>Result list when the selected query type is "Query", otherwise null.</returns>
    IList<object> Query(object queryObject);

    /// <summary>
    /// Queries data that is available to the store's persistor by a query.
    /// </summary>
    /// <param name="queryObject">A query object that includes the query and the query type.</param>
    /// <returns>Result list when the selected query type is "Query", otherwise null.</returns>
    IList<TInstance> Query<TInstance>(object queryObject);

    /// <summary>
    /// Service for extending properties of the store's instances.
    /// </summary>
    IExtendingPropertyService ExtendingPropertyService { get; set; }

    /// <summary>
    /// Gets the file name.
    /// </summary>
    string FileName { get; }

    /// <summary>
    /// Raises Closing; call it before RaiseClosedEvent.
    /// </summary>
    void RaiseClosingEvent();
		/// <summary>
		/// The event that is raised when BeginClosingStore is invoked.
		/// </summary>
		event EventHandler Closing;

    /// <summary>
    /// Raises Closed once the store is closed.
    /// </summary>
    void RaiseClosedEvent();
    event EventHandler Closed;

    /// <summary>
    /// Marked experimental; raised as a transaction starts.
    /// </summary>
    [Experimental]
    event EventHandler<EventArgs> TransactionStarting;

    [Experimental]
    event EventHandler<EventArgs> TransactionEnding;

    /// <summary>
    /// Runs a conversation described by the given data.
    /// </summary>
    void ExecuteConversation(ConversationExecutionData conversationExecutionData);

    /// <summary>
    /// Runs the action in a conversation with that description.
    /// </summary>
    void ExecuteConversation(Action<ConversationExecutionArgs> action, string description);

    #endregion // methods
  }
}
