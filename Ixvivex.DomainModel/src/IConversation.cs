namespace Ixvivex.DomainModel
{
  using System;

  using Iesi.Collections;

  /// <summary>
  /// The Ixvivex.DomainModel conversation interface. A conversation provides means to perform CRUD operations on domain
  /// model objects.
  /// </summary>
  public interface IConversation : IReadOnlyConversation, IDisposable
  {
    #region properties

    /// <summary>
    /// Activator for creating domain instances within this conversation.
    /// </summary>
    IDomainActivator Activator { get; }

    #endregion // properties

    #region methods

    /// <summary>
    /// Commits the conversation's unit of work into the respective store(s).
    /// </summary>
    void Commit();

    /// <summary>
    /// Rolls back the conversation's unit of work discarding all changes done in the conversation.
    /// </summary>
    void Rollback();

    /// <summary>
    /// Returns this conversation so calls can be chained.
    /// </summary>
    IConversation DeleteInstance(object o);

    IConversation DeleteInstance(ISet setOfObjects);

    /// <summary>
    /// Reports instances the delete would break instead of throwing; false means the delete did not
    /// go ahead.
    /// </summary>
    bool TryDeleteInstance(object o, out ISet brokenInstances);

    bool TryDeleteInstance(ISet setOfObjects, out ISet brokenInstances);

    /// <summary>
    /// Returns this conversation so calls can be chained.
    /// </summary>
    IConversation SaveInstance(object o);

    #endregion // methods
  }
}
