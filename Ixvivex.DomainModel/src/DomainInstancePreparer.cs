using Ixvivex.Core.Runtime;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;

namespace Ixvivex.DomainModel
{
  /// <summary>
  /// Implementation class for IDomainInstancePreparer
  /// <seealso cref="IDomainInstancePreparer" />
  /// </summary>
  public class DomainInstancePreparer : IDomainInstancePreparer, IDomainModelStoreAware
  {
    #region Fields

    private IDomainModelStore m_DomainModelStore;

    #endregion

    #region Construction

    public DomainInstancePreparer()
    {}

    #endregion

    #region IDomainInstancePreparer Members

    /// <summary>
    /// Gives a store-aware instance this preparer's store before subclass preparation runs, so
    /// overrides can rely on it being set.
    /// </summary>
    object IDomainInstancePreparer.Prepare(object instance)
    {
      // Trace.Assert reports the problem but does not stop execution, so work can continue with a
      // null store.
      Trace.Assert(this.DomainModelStore != null, "No DomainModelStore. Cannot do work.");
      IDomainModelStoreAware storeAware = instance as IDomainModelStoreAware;
      if (storeAware != null)
      {
        // An instance that already has a store is reported here, and its setter may then throw.
        Trace.Assert(storeAware.DomainModelStore == null, string.Format("DomainModelStore of domain instance of Type '{0}' was already set.", instance.GetType()));
        storeAware.DomainModelStore = this.DomainModelStore;
      }

      // The result of Prepare replaces the instance, so an override can return a different object.
      return Prepare(instance);
    }

    void IDomainInstancePreparer.AfterPreparation(object instance)
    {
      AfterPreparation(instance);
    }

    /// <summary>
    /// Does any preparatio that any other preparer's may want to use or any preperation that my need to be done before
    /// the AfterPreparation method is called
    /// </summary>
    /// <param name="instance"></param>
    /// <returns></returns>
    protected virtual object Prepare(object instance)
    {
      return instance;
    }

    /// <summary>
    /// Does any preparation that should only be done after any other preparers have prepared this object fully
    /// </summary>
    /// <param name="instance"></param>
    protected virtual void AfterPreparation(object instance)
    {}

    #endregion

    #region Properties
    /// <summary>
    /// IDomainModelStore the object is to be part of
    /// </summary>
    /// <value></value>
    public IDomainModelStore DomainModelStore
    {
      get { return m_DomainModelStore; }
      // Write-once: the first value assigned sticks, and any later assignment throws, even when it
      // is the same store.
      set
      {
        if (m_DomainModelStore == null)
          m_DomainModelStore = value;
        else
          throw new WriteOnceViolatedException("DomainModelStore");
      }
    }

    #endregion
  }
}
