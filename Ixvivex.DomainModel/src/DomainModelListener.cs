/*
 * Serves as an abstract base for domain model listeners. It keeps a suspended flag and gives empty
 * handlers for item created, deleted, updated and list-property-updated events, which subclasses
 * override as needed.
 */
using System;
using Ixvivex.Core.Utilities;
using Ixvivex.DomainModel.MessageBus;
using Ixvivex.DomainModel.Resources;

namespace Ixvivex.DomainModel
{
  /// <summary>
  /// Summary description for DomainModelListener.
  /// </summary>
  public abstract class DomainModelListener : IDomainModelListener
  {
    #region Fields

    #endregion	// Fields

    #region Construction

    protected DomainModelListener() 
    {}

    #endregion	// Construction

    #region IDomainModelListener Members

    public abstract string Id
    {
      get;
    }

    /// <summary>
    /// Starts false, so a new listener is active.
    /// </summary>
    private bool m_IsSuspended;

    public bool IsSuspended
    {
      get { return m_IsSuspended; }
    }

    public void Suspend()
    {
      // Suspending twice, or resuming an active listener, throws InvalidOperationException with
      // the listener's Id in the message. Calls must therefore alternate.
      if (m_IsSuspended)
        throw new InvalidOperationException(string.Format("cannot suspend already suspended domain model listener '{0}'", this.Id));
      m_IsSuspended = true;
      // The flag is set before the hook runs, so OnSuspend already sees IsSuspended as true.
      // Resume works the same way, with false.
      OnSuspend();
    }

    protected virtual void OnSuspend()
    {
    }

    public void Resume()
    {
      if (!m_IsSuspended)
        throw new InvalidOperationException(string.Format("cannot resume unsuspended domain model listener '{0}'", this.Id));
      m_IsSuspended = false;
      OnResume();
    }

    protected virtual void OnResume()
    {
    }

    /// <summary>
    /// None of the item handlers checks IsSuspended, so an override decides for itself whether to
    /// act while suspended.
    /// </summary>
    public virtual void ItemCreated(object sender, ItemCreatedEventArgs args)
    {
    }

    public virtual void ItemDeleted(object sender, ItemDeletedEventArgs args)
    {
    }

    public virtual void ItemListPropertyUpdated(object sender, ItemListPropertyUpdatedEventArgs args)
    {
    }

    public virtual void ItemUpdated(object sender, ItemUpdatedEventArgs args)
    {
    }

    #endregion	// IDomainModelListener Members
  }
}
