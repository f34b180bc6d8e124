namespace Ixvivex.DomainModel
{
  using System;
  using System.Collections.Generic;

  using Ixvivex.DomainModel.MessageBus;
  using Ixvivex.Core.Runtime.CodeAnalysis;

  /// <summary>
  /// The Ixvivex.DomainModel serice interface. A domain model service is your main point of entry in using the 
  /// the Ixvivex.DomainModel.
	/// <para>For Example:</para>
  /// <code>
  /// IDomainModelService domainModelService = <b>AppService.Instance.GetService&lt;IDomainModelService&gt;()</b>
  /// </code>
  /// </summary>
  public interface IDomainModelService
  {
    #region properties

    /// <summary>
    /// Gets the message bus.
    /// </summary>
    IMessageBus MessageBus { get; }

    #endregion // properties

    #region methods

    /// <summary>
    /// Gets all registered model stories.
    /// </summary>
    IDomainModelStore[] GetStores();

    /// <summary>
    /// Adds the specified store to DomainModelService's collection of opened documents.
    /// </summary>
    void AddStore(IDomainModelStore store);

    /// <summary>
    /// Removes the specified store to DomainModelService's collection of opened documents, and notifies clients about that
    /// by raising the StoreClosed event
    /// </summary>
    void RemoveStore(IDomainModelStore store);

    /// <summary>
    /// Gets all registered stores the have/has at least one of the given tags.
    /// </summary>
    /// <param name="tags">The tags to search for. If <c>null</c>, all stores are returned.</param>
    [Experimental]
    IDomainModelStore[] GetTaggedStores(IList<string> tags);

    /// <summary>
    /// Retrieves the stores tags.
    /// </summary>
    /// <param name="store">The store whos tags are to be retrieved.</param>
    /// <returns>List of tags</returns>
    [Experimental]
    IList<string> GetTags(IDomainModelStore store);
    
    /// <summary>
    /// Adds the given tags to the given store.
    /// </summary>
    /// <param name="store">The store to be tagged.</param>
    /// <param name="tags">The tags to be added.</param>
    /// <returns>List of related tags that could already have been tagged.</returns>
    [Experimental]
    IList<string> TagStore(IDomainModelStore store, IList<string> tags);

    /// <summary>
    /// Removes the given tags from the given store.
    /// </summary>
    /// <param name="store">The store that need to be untagged.</param>
    /// <param name="tagsToRemove">The tags to remove.</param>
    /// <returns>List of untagged related tags.</returns>
    [Experimental]
    IList<string> UntagStore(IDomainModelStore store, IList<string> tagsToRemove);

    /// <summary>
    /// The handler is passed by ref; register true adds it and false removes it.
    /// </summary>
    [Experimental]
    void RegisterDomainModelStoreChanged(ref EventHandler<DomainModelStoreChangedEventArgs> storeChanged, bool register);

    #endregion // methods
  }
}
